/*
 * Editable view of a dynamic text item: user text is settable, output is read-only, and changes
 * are raised through INotifyPropertyChanged.
 */
using System.ComponentModel;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.DynamicText
{
    public interface IEditableDynamicTextItem : INotifyPropertyChanged
    {
        string Description { get; }
        string UserText { get; set; }
        string TextOutput { get; }
        IExpressionContextData ExpressionContext { get; }
    }
}
