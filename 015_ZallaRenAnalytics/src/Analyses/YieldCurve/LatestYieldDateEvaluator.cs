using System;
using System.Collections.Generic;
using System.Linq;

using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public static class LatestYieldDateEvaluator
    {
        /// <summary>
        /// Scans from the last calendar date backwards and returns the first date where every group
        /// has data at both ends and at least half overall.
        /// </summary>
        public static int GetLatestForGroups(Func<int, IList<IList<Series>>> groupProvider, SeriesCalendar calendar)
        {
            ArgumentNullExceptionEx.ThrowIfNull(groupProvider, "groupProvider");

            int start = calendar.StartIndex;
            int end = start + (calendar.Count - 1);

            // Every group must have at least one series once the empty check passes, because
            // group[0] and the last element are indexed directly.
            for (int d = end; d >= start; d--)
            {
                IList<IList<Series>> seriesGroups = groupProvider(d);

                // skip empty groups
                if (seriesGroups.Any(group => group.Count == 0))
                {
                    continue;
                }

                // if any group in first series is missing, skip this date
                bool anyOpeningMissing = seriesGroups.Any(group => group[0].Observations[d].IsMissing);
                if (anyOpeningMissing)
                {
                    continue;
                }

                // if any group in last series is missing, skip this date
                bool anyClosingMissing = seriesGroups.Any(group => group[group.Count - 1].Observations[d].IsMissing);
                if (anyClosingMissing)
                {
                    continue;
                }

                // if more than half of the data is missing in a group, skip this date
                bool allGroupsSufficient = seriesGroups.All(group =>
                {
                    int nonMissingCount = group.Count(series => !series.Observations[d].IsMissing);
                    // Exactly half counts as enough, e.g. 2 of 4 series present gives 0.5.
                    double ratio = nonMissingCount / (double)group.Count;

                    return ratio >= 0.5;
                });

                if (!allGroupsSufficient)
                {
                    continue;
                }

                return d;
            }

            // When no date qualifies the last calendar date is returned anyway, the same as the
            // scan's first candidate.
            return start + calendar.Count - 1;
        }
    }
}
