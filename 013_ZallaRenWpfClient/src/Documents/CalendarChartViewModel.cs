using System.Collections.Generic;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Chart;

namespace ZallaRen.WpfClient.Documents
{
    /// <summary>
    /// The view model of a chart on a calendar or category axis (time and category charts).
    /// </summary>
    public class CalendarChartViewModel : ChartViewModel
    {
        public CalendarChartViewModel(ILogger logger, IErrorSink errorSink, ChartViewPropertiesDependencies baseDependencies, CalendarScatterChartViewModelDependencies dependencies)
            : base(logger, errorSink, baseDependencies, dependencies)
        {
            AddHandler(ApplicationCommands.Help, _ => dependencies.ShowHelp.Show("timechartanalysis"));
        }

        static CalendarChartViewModel()
        {
            ManuscriptUtilities.RegisterApplyVariables<CalendarChartViewModel>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            // The calendar chart adds no properties of its own.
            ManuscriptUtilities.ApplyVariables(typeof(ChartViewModel), store, variables, converter);
        }
    }
}
