/*
 * Holds a converted Series and an optional target location. HasRequiredMeta passes only when the
 * series has a primary name, a non-empty target location, and Region, IHCategory and Description
 * meta values, and when its primary name passes the length-limited validator.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities;
using System;

namespace Belnetor.EViews.Infrastructure
{
    public sealed class SeriesConversionResult : ISeriesConversionResult
    {
        public SeriesConversionResult(Series series, string targetLocation)
        {
            // A null series throws. A null target location is allowed, but HasRequiredMeta then
            // returns false.
            Series = series ?? throw new ArgumentNullException(nameof(series));
            TargetLocation = targetLocation;
        }

        public string TargetLocation { get; }
        public Series Series { get; }

        bool ISeriesConversionResult.HasRequiredMeta
        {
            get
            {
                if (Series.PrimaryName == null)
                {
                    return false;
                }

                if (String.IsNullOrEmpty(TargetLocation))
                {
                    return false;
                }

                if (!Series.MetaAttributes.TryGetFirstValue(WellKnownMetaAttributeSeriesNames.Region, out string _))
                {
                    return false;
                }

                if (!Series.MetaAttributes.TryGetFirstValue(WellKnownMetaAttributeSeriesNames.IHCategory, out string _))
                {
                    return false;
                }

                if (!Series.MetaAttributes.TryGetFirstValue(WellKnownMetaAttributeSeriesNames.Description, out string _))
                {
                    return false;
                }

                // The allowed name length shrinks as the location grows: 32 minus (location length
                // minus 2). Example: a 6-character location gives 32 - 4 = 28. When the name
                // splits on ':' into exactly two parts, only the second part is validated;
                // otherwise the whole name is validated.
                int remainderToSkip = TargetLocation.Length - 2;
                string primName = Series.PrimaryName;
                string[] split = primName.Split(':');
                if (split.Length == 2)
                {
                    primName = split[1];
                }
                if (!PrimaryNameValidator.IsPrimaryNameValid(primName, 32 - remainderToSkip).IsValid)
                {
                    return false;
                }

                return true;
            }
        }
    }
}
