using System.Windows;
using ZallaRen.AnalyticsImplementation;
using ZallaRen.Common.Utilities;

namespace ZallaRen.WpfClient
{
    /// <summary>
    /// Element selector of a chart; IsReadOnly, inherited by the chart's elements, turns off their
    /// editing.
    /// </summary>
    public class ChartElementSelector : ElementSelector
    {
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.RegisterAttached(
            "IsReadOnly", typeof(bool), typeof(ChartElementSelector),
            new FrameworkPropertyMetadata(BooleanBoxes.FalseBox, FrameworkPropertyMetadataOptions.Inherits));
    }
}
