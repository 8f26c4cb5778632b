using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Method that should be used to convert the series step to the display step.
    /// </summary>
    public enum CurrencyConversionMethod
    {
        /// <summary>
        /// Automatic currency conversion 
        /// </summary>
        Auto,

        /// <summary>
        /// Uses the older conversion rules.
        /// </summary>
        Legacy,

        /// <summary>
        /// First observation of the day is used. The missing value is carried forward for missing observations on subsequent dates.
        /// </summary>
        First,

        /// <summary>
        /// Median of 5 first observations of the period is used. The missing value is carried forward for missing observations on subsequent dates.
        /// </summary>
        First5DayMedian,

        /// <summary>
        /// Last observation of the day is used. The missing value is carried forward for missing observations on subsequent dates.
        /// </summary>
        Last,

        /// <summary>                                    
        /// Median of the 5 last observations of the day is used. The missing value is carried forward for missing observations on subsequent dates.
        /// </summary>
        Last5DayMedian,

        /// <summary>
        /// The arithmetic average of all observations during the day is used. The missing value is carried forward for missing observations on subsequent dates.
        /// </summary>
        Average,

        /// <summary>
        /// No currency conversion is done.
        /// </summary>
        None,
    }

}
