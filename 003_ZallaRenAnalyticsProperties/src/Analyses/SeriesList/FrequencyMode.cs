using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Defines the frequency of a calendar.
    /// </summary>
    public enum FrequencyMode
    {
        /// <summary>
        /// Highest frequency is used.
        /// </summary>
        Highest,

        /// <summary>
        /// Lowest frequency is used.
        /// </summary>
        Lowest,

        /// <summary>
        /// Custom frequency is calculated from the results.
        /// </summary>
        Custom
    }

}
