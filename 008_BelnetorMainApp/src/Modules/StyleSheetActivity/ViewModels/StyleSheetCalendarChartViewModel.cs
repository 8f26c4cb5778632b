using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels
{
  /// <summary>
  /// The time and category chart of a style sheet's sample document: its dynamic texts and copyright logotype are
  /// edited as part of the style.
  /// </summary>
  public sealed class StyleSheetCalendarChartViewModel : CalendarChartViewModel
  {
    public StyleSheetCalendarChartViewModel(ILogger logger, IErrorSink errorSink, ChartViewPropertiesDependencies baseDependencies, CalendarScatterChartViewModelDependencies dependencies)
      : base(logger, errorSink, baseDependencies, dependencies)
    {
      AddHandler(CommonCommands.EditExpression, ExecuteEditDynamicText, CanExecuteEditDynamicText);
      AddHandler(CommonCommands.EditSvg, ExecuteEditSvg, value => value is CopyrightViewProperties);
    }
  }
}
