/*
 * Read-only access to a text output, its resolved alignment, its font view and a
 * BarChartViewProperties object.
 */
using System.Windows;

namespace ZallaRen.WpfClient.BarChart
{
    public interface ITextViewProperties
    {
        string TextOutput { get; }

        TextAlignment ActualTextAlignment { get; }

        FontViewPropertiesBase FontView { get; }

        BarChartViewProperties BarChartView { get; }        
    }
}
