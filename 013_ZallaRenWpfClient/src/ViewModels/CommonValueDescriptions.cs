using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Value lists that several views offer, each value with the name shown for it.
    /// </summary>
    public static class CommonValueDescriptions
    {
        /// <summary>
        /// The calendar frequencies from the lowest to the highest, without Ordinal. The names are
        /// also what a user types for a frequency (in-house series headers).
        /// </summary>
        public static IReadOnlyList<ValueDescription<SeriesCalendarFrequency>> SeriesCalendarFrequencies { get; } = new[]
        {
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Annual, "Annual"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.SemiAnnual, "Semiannual"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.QuadMonthly, "Quadmonthly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Quarterly, "Quarterly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.BiMonthly, "Bimonthly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Monthly, "Monthly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Weekly, "Weekly"),
            new ValueDescription<SeriesCalendarFrequency>(SeriesCalendarFrequency.Daily, "Daily")
        };
    }
}
