using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.PieChart;

namespace ZallaRen.WpfClient.Documents
{
    /// <summary>
    /// The view model of a pie chart over the observations of its series.
    /// </summary>
    public class CalendarPieChartViewModel : PieChartViewModel
    {
        static CalendarPieChartViewModel()
        {
            ManuscriptUtilities.RegisterApplyVariables<CalendarPieChartViewModel>((store, variables, converter) => ManuscriptUtilities.ApplyVariables(typeof(PieChartViewProperties), store, variables, converter));
        }

        public CalendarPieChartViewModel(ILogger logger, IErrorSink errorSink, PieChartViewPropertiesDependencies dependencies, PieChartViewModelDependencies viewModelDependencies)
            : base(logger, errorSink, dependencies, viewModelDependencies)
        {
        }

        /// <summary>
        /// Replaces the copyright's logotype with an SVG file that the user picks.
        /// </summary>
        protected void ExecuteEditSvg(object value)
        {
            if (value is CopyrightProperties copyright && ChartViewModel.TryReadSvgFile(ErrorSink, out var svg))
                copyright.Svg = svg;
        }
    }
}
