namespace ZallaRen.AnalyticsProperties.Analyses.PieChart
{
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.Common;
    using ZallaRen.Common;
    using ZallaRen.Common.Collections;
    using ZallaRen.Common.Extensions;
    using AP = ZallaRen.AnalyticsProperties;

    /// <summary>
    /// Holds the pie chart properties it was created with. Properties has no setter, so the
    /// reference stays the same for the lifetime of the instance.
    /// </summary>
    public class PieChartPresentationSettings : IInternalSettings
    {
        /// <summary>   Initializes a new instance of the <see cref="PieChartPresentationSettings"/> class. </summary>
        public PieChartPresentationSettings(PieChartProperties properties)
        {
            Properties = properties;
        }

        /// <summary>   Gets the properties. </summary>
        public PieChartProperties Properties { get; }
    }
}
