using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Method that should be used to convert the series frequency to the display frequency.
    /// </summary>
    public enum FrequencyConversionMethod
    {
        /// <summary>
        /// Automatic frequency conversion based on the series type.
        /// </summary>
        Auto,

        /// <summary>
        /// The value at the end of the period is used.
        /// </summary>
        Last,

        /// <summary>
        /// The value at the beginning of the period is used.
        /// </summary>
        First,
                       
        /// <summary>
        /// The sum of the values during the period is used. 
        /// </summary>
        Flow,
 
        /// <summary>
        /// If the value is a index (normalized to 100 the last observation in the interval) then the value at the end of the period 
        /// devided with the value at the beginning of the period. The result is expressed as a percentage, e.g. a value of 2.5 equals to +2.5% if the value is not an index.
        /// <para>When the conversion is being merged to a higher frequency then the reversed oparation is applied. E.g. the rate of change of the last period is applied to each displayed period.</para>
        /// </summary>
        PercentageChange,

        /// <summary>
        /// The highest value in the granular interval that matches with the display interval. If there are several observations within the interval the actual date
        /// of the highest one is used.
        /// </summary>
        Highest,

        /// <summary>
        /// The lowest value in the granular interval that matches with the display interval. If there are several observations within the interval the actual date
        /// of the lowest one is used.
        /// </summary>
        Lowest,

        /// <summary>
        /// The arithmetic average in of all observations in the granular interval that matches with the display interval.
        /// </summary>
        Average,

        /// <summary>
        /// If the value is a index (normalized to 100 the last observation in the interval) then the value at the end of the period is devided with the value at the
        /// beginning of the period. The result is expressed as a percentage, e.g. a value of 2.5 equals to +2.5% if the value is not an index. 
        /// <para>When the period is not the same as the frequency, for example if a quarterly series would be in monthly presentation, then only complete observations are considered.</para>
        /// </summary>
        ConditionalPercentageChange,
    }     
}
