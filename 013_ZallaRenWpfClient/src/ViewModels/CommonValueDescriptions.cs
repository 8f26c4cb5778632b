using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Value lists that several views offer, each value with the name shown for it.
    /// </summary>
    public static class CommonValueDescriptions
    {
        /// <summary>
        /// The calendar frequencies from the lowest to the highest, without Ordinal, as point-in-time
        /// restrictions name them. The names are also what a user types for a frequency (in-house
        /// series headers).
        /// </summary>
        public static IReadOnlyList<ValueDescription<SeriesCalendarFrequency>> SeriesCalendarFrequencies { get; } = PointInTimeRestriction.Frequencies;
    }
}
