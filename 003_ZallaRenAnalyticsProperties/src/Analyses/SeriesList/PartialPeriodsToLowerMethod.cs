using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Method used to convert non-full periods in step.
    /// </summary>
    public enum PartialPeriodsToLowerMethod
    {
        /// <summary>
        /// None leaves the partial period out; Auto picks a method from the series type.
        /// </summary>
        None,

        Auto,

        RepeatLastValue,

        /// <summary>
        /// Uses the sum of the values so far in the partial period.
        /// </summary>
        FlowCurrentSum,

        /// <summary>
        /// Extends the period using the rate of change seen before it.
        /// </summary>
        PastRateOfChange,

        Zero
    }
}
