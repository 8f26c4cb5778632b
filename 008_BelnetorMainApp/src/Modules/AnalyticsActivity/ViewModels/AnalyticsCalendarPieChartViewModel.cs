/*
 * Extends the calendar pie chart view model by wiring the layout, expression-editing and
 * SVG-editing commands to handlers. The availability checks look at the command parameter or at
 * the current selection.
 */
using ZallaRen;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.CommonViewProperties;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.PieChart;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public sealed class AnalyticsCalendarPieChartViewModel : CalendarPieChartViewModel
{
    public AnalyticsCalendarPieChartViewModel(ILogger logger, IErrorSink errorSink, PieChartViewPropertiesDependencies dependencies, PieChartViewModelDependencies viewModelDependencies)
        : base(logger, errorSink, dependencies, viewModelDependencies)
    {
        AddHandler(BelnetorCommands.Layout, _ => ExecuteLayout());
        AddHandler(CommonCommands.EditExpression, ExecuteEditDynamicText, CanExecuteEditDynamicText);
        AddHandler(CommonCommands.EditSvg, ExecuteEditSvg, CanExecuteStyleSheetEditSvg);
    }

    private bool CanExecuteEditDynamicText(object? value)
    {
        // With no parameter, the first selected value is tested instead. The command is enabled
        // only when the resolved item has an expression context, whether the item was given
        // directly or unwrapped from an item source.
        value ??= SelectedValues.FirstOrDefault();
        var item = value is IEditableDynamicTextItemSource itemSource ? itemSource.EditableItem : value as IEditableDynamicTextItem;
        return item?.ExpressionContext != null;
    }

    private static bool CanExecuteStyleSheetEditSvg(object? value) => value is CopyrightViewProperties;
}
