using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.BarChart;
using ZallaRen.WpfClient.CommonViewProperties;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels
{
  /// <summary>
  /// The bar chart of a style sheet's sample document: its dynamic texts and copyright logotype
  /// are edited as part of the style.
  /// </summary>
  public sealed class StyleSheetCalendarBarChartViewModel : CalendarBarChartViewModel
  {
    public StyleSheetCalendarBarChartViewModel(ILogger logger, IErrorSink errorSink, BarChartViewPropertiesDependencies dependencies, BarChartViewModelDependencies viewModelDependencies)
      : base(logger, errorSink, dependencies, viewModelDependencies)
    {
      AddHandler(CommonCommands.EditExpression, ExecuteEditDynamicText, value => ChartViewModel.CanEditDynamicText(value ?? SelectedValues.FirstOrDefault()));
      AddHandler(CommonCommands.EditSvg, ExecuteEditSvg, value => value is CopyrightViewProperties);
    }
  }
}
