using System.Windows.Media;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.ChartRendering
{
    /// <summary>
    /// What a <see cref="RenderView"/> shows off-screen: an analysis view model at a given size
    /// (NaN for a side that the view sizes itself) on a given background.
    /// </summary>
    public sealed class RenderViewModel
    {
        public RenderViewModel(IAnalysisViewModel viewModel, double height, double width, Color backgroundColor)
        {
            ViewModel = viewModel;
            Height = height;
            Width = width;
            Background = new SolidColorBrush(backgroundColor);
            Background.Freeze();
        }

        public IAnalysisViewModel ViewModel { get; }

        public double Height { get; }

        public double Width { get; }

        public Brush Background { get; }
    }
}
