using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.PieChart;
using ZallaRen.WpfClient.CommonViewProperties;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels
{
  /// <summary>
  /// The pie chart of a style sheet's sample document: its dynamic texts and copyright logotype
  /// are edited as part of the style.
  /// </summary>
  public sealed class StyleSheetCalendarPieChartViewModel : CalendarPieChartViewModel
  {
    public StyleSheetCalendarPieChartViewModel(ILogger logger, IErrorSink errorSink, PieChartViewPropertiesDependencies dependencies, PieChartViewModelDependencies viewModelDependencies)
      : base(logger, errorSink, dependencies, viewModelDependencies)
    {
      AddHandler(CommonCommands.EditExpression, ExecuteEditDynamicText, value => ChartViewModel.CanEditDynamicText(value ?? SelectedValues.FirstOrDefault()));
      AddHandler(CommonCommands.EditSvg, ExecuteEditSvg, value => value is CopyrightViewProperties);
    }
  }
}
