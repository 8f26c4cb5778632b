using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public sealed class AnalyticsScatterChartViewModel : ScatterChartViewModel
    {
        private readonly ChartAnnotationsCommandBar m_chartAnnotationCommandBar;

        public AnalyticsScatterChartViewModel(ILogger logger, IErrorSink errorSink, ChartViewPropertiesDependencies baseDependencies, CalendarScatterChartViewModelDependencies dependencies) : base(logger, errorSink, baseDependencies, dependencies)
        {
            // Properties points back at this view model, so the bar's commands act on this chart.
            m_chartAnnotationCommandBar = new ChartAnnotationsCommandBar
            {
                Properties = this,
            };

            AddHandler(CommonCommands.EditExpression, ExecuteEditDynamicText, CanExecuteEditDynamicText);
            AddHandler(CommonCommands.EditSvg, ExecuteEditSvg, CanExecuteStyleSheetEditSvg);
            AddHandler(BelnetorCommands.Layout, ExecuteLayout);
        }

        /// <summary>
        /// The flag is OR'd into the base set, so all base capabilities are kept.
        /// </summary>
        public override AnalysisViewModelCapabilities Capabilities => base.Capabilities | AnalysisViewModelCapabilities.CopyrightSettings;

        private static bool CanExecuteStyleSheetEditSvg(object value)
        {
            return value is CopyrightViewProperties;
        }

        protected override void GetCommandBarsOverride(IList<ICommandBar> commandBars)
        {
            base.GetCommandBarsOverride(commandBars);
            // Inserted just before the last bar the base added, which means the base list must
            // hold at least one bar when this runs.
            commandBars.Insert(commandBars.Count - 1, m_chartAnnotationCommandBar);
        }

        public override void ShowPropertiesForSelectedElement()
        {
            base.ShowPropertiesForSelectedElement();
            // After the base shows the properties, the "PresentationBar" group is brought forward.
            CommandBarService.ActivateCommandBarGroup("PresentationBar");
        }
    }
}
