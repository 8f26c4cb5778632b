using System.Windows;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.ChartRendering
{
    /// <summary>
    /// Renders presentation view models off-screen for the documents and services that are handed
    /// one; failures go to the error sink. The work is done by the share utilities' renderer.
    /// </summary>
    public sealed class ImageGenerator
    {
        public ImageGenerator(IErrorSink errorSink)
        {
            m_errorSink = errorSink;
        }

        /// <summary>
        /// Lays the view of the view model out at the given size on a transparent background;
        /// null when no view could be made.
        /// </summary>
        public RenderResult? Render(IPresentationViewModel viewModel, Size size)
        {
            var element = Modules.SocialMediaShareUtilities.ImageGenerator.Render(viewModel, m_errorSink, size, Colors.Transparent);
            return element == null ? null : new RenderResult((FrameworkElement)VisualTreeHelper.GetParent(element), element);
        }

        /// <summary>
        /// As <see cref="Render(IPresentationViewModel, Size)"/>, for an SVG that the transformer
        /// makes interactive afterwards (it reads the rendered element).
        /// </summary>
        public RenderResult? Render(IPresentationViewModel viewModel, Size size, Svg.Interactive.SvgTransformer? transformer)
        {
            return Render(viewModel, size);
        }

        /// <summary>
        /// The view model rendered at the given size and resolution as PNG bytes; null on failure.
        /// </summary>
        public byte[]? CreateImageAsBytes(IPresentationViewModel viewModel, Size size, bool fillTransparentWithWhite, int dpi)
        {
            return Modules.SocialMediaShareUtilities.ImageGenerator.CreateImage(viewModel, m_errorSink, size, fillTransparentWithWhite, dpi);
        }

        private readonly IErrorSink m_errorSink;
    }

    /// <summary>
    /// A rendered view: the render view itself and the element inside it that shows the chart.
    /// </summary>
    public sealed record RenderResult(FrameworkElement View, FrameworkElement Element);
}
