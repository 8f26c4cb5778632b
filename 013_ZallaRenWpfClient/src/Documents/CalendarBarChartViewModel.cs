/*
 * A concrete bar chart view model that adds no members to its base; it only registers how
 * manuscript variables are applied to it.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.BarChart;

namespace ZallaRen.WpfClient.Documents
{
    /// <summary>
    /// The view model of a bar chart over the observations of its series.
    /// </summary>
    public class CalendarBarChartViewModel : BarChartViewModel
    {
        static CalendarBarChartViewModel()
        {
            // Variables are applied with BarChartViewModel as the type, since this subclass adds
            // no properties of its own.
            ManuscriptUtilities.RegisterApplyVariables<CalendarBarChartViewModel>((store, variables, converter) => ManuscriptUtilities.ApplyVariables(typeof(BarChartViewModel), store, variables, converter));
        }

        public CalendarBarChartViewModel(ILogger logger, IErrorSink errorSink, BarChartViewPropertiesDependencies dependencies, BarChartViewModelDependencies viewModelDependencies)
            : base(logger, errorSink, dependencies, viewModelDependencies)
        {
        }
    }
}
