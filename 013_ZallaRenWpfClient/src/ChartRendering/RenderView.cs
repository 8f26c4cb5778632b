using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZallaRen.WpfClient.ChartRendering
{
    /// <summary>
    /// Shows the view model of its <see cref="RenderViewModel"/> data context through the data
    /// template that the application's resources hold for the view model's type, at the render view model's
    /// size and background. It is laid out without a window, for rendering to a bitmap.
    /// </summary>
    public sealed class RenderView : UserControl
    {
        public RenderView()
        {
            SetBinding(WidthProperty, new Binding(nameof(RenderViewModel.Width)));
            SetBinding(HeightProperty, new Binding(nameof(RenderViewModel.Height)));
            SetBinding(BackgroundProperty, new Binding(nameof(RenderViewModel.Background)));
            SetBinding(ContentProperty, new Binding(nameof(RenderViewModel.ViewModel)));
        }
    }
}
