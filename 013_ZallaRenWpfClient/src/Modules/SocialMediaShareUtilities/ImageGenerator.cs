/*
 * Renders a presentation view model off-screen and encodes the result as PNG bytes. CreateImage
 * rejects a zero target size and asks Render for a laid-out element. When the item reports a fixed
 * size, it passes NaN for both dimensions instead of the requested size. It then draws that
 * element into a RenderTargetBitmap scaled from 96 dpi. Render hosts the item in a RenderView and
 * realizes it up to five times, until its first child has non-zero size. Each checked failure is
 * reported to the error sink and returns null.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.ViewModels;
using BCDev.XamlToys;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.SocialMediaShareUtilities
{
    public static class ImageGenerator
    {
        public static byte[]? CreateImage(IPresentationViewModel itemToRender, IErrorSink errorSink, Size size, bool fillTransparentWithWhite, int dpi = 96)
        {
            if (size.Width == 0 || size.Height == 0)
            {
                errorSink.ReportError("The size of the chart to export was zero. Height={0}, Width={1}", size.Height, size.Width);
                return null;
            }
            // The background is white only when fillTransparentWithWhite is set; otherwise it
            // stays transparent.
            FrameworkElement? visualToRender = Render(itemToRender, errorSink,
                itemToRender is Documents.IPresentationSizeProvider { IsFixedSize: true } or AnalyticsProperties.Analyses.IChartPresentationSize { IsFixedSize: true } ? new Size(double.NaN, double.NaN) : size,
                fillTransparentWithWhite ? Colors.White : Colors.Transparent);

            if (visualToRender == null)
            {
                errorSink.ReportError("Unable to render static image");
                return null;
            }

            // Render may return a child that is still zero-sized after its last pass, and such a
            // bitmap cannot be built, so this is checked again here.
            if (visualToRender.ActualWidth == 0 || visualToRender.ActualHeight == 0)
            {
                errorSink.ReportError("The rendered chart had zero size. Height={0}, Width={1}", visualToRender.ActualHeight, visualToRender.ActualWidth);
                return null;
            }

            RenderTargetBitmap target;

            // Pixel size scales from WPF's 96-unit basis and is truncated. For example, a 300x200
            // element at 192 dpi gives a 600x400 bitmap.
            if (dpi != 96)
            {
                target = new RenderTargetBitmap(
                    (int) (visualToRender.ActualWidth * dpi / 96),
                    (int) (visualToRender.ActualHeight * dpi / 96),
                    dpi, dpi, PixelFormats.Default);
            }
            else
            {
                // At 96 dpi one unit is one pixel, so sizes are rounded up to keep a fractional
                // edge. For example, a width of 300.4 becomes 301 pixels.
                target = new RenderTargetBitmap(
                    (int) Math.Ceiling(visualToRender.ActualWidth),
                    (int) Math.Ceiling(visualToRender.ActualHeight),
                    dpi, dpi, PixelFormats.Default);
            }
           
            target.Render(visualToRender);

            return ConvertBitmapSourceToByteArray(target);
        }

        /// <summary>
        /// Encodes the bitmap as a single-frame PNG in memory and returns the stream's full
        /// contents.
        /// </summary>
        private static byte[] ConvertBitmapSourceToByteArray(BitmapSource bitmap)
        {
            using MemoryStream stream = new MemoryStream();
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
            stream.Position = 0;

            return stream.ToArray();
        }

        internal static FrameworkElement? Render(IAnalysisViewModel itemToRender, IErrorSink errorSink, Size size, Color backgroundColor)
        {
            FrameworkElement? child = null;

            // HACK: in practice it appears to take one extra layout cycle to stabilise the
            //       results of this rendering, so do it multiple times
            var renderViewModel = new RenderViewModel(itemToRender, size.Height, size.Width, backgroundColor);
            var renderView = new RenderView { DataContext = renderViewModel };
            // Stops early once the first visual child has non-zero width and height. After five
            // passes it returns the last child found, even if that child is still zero-sized.
            for (int i = 0; i < 5; i++)
            {
                Utility.RealizeFrameworkElement(renderView);
                if (VisualTreeHelper.GetChild(renderView, 0) is not FrameworkElement child_)
                {
                    // No child means nothing to export
                    errorSink.ReportError("Could not find element to export");
                    return null;
                }
                child = child_;
                if (child.ActualHeight != 0 && child.ActualWidth != 0)
                    break;
            }
            
            return child;
        }
    }
}
