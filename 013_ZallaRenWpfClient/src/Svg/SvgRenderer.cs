// Stand-in for the drawing-to-SVG renderer, which no served package has (as RenderToSvg): the
// drawing is rendered to a bitmap, and the SVG holds that bitmap as its one image. The font policy
// and the font list have nothing to act on in a bitmap.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Svg
{
    public sealed class SvgRenderer
    {
        private static readonly XNamespace SvgNamespace = "http://www.w3.org/2000/svg";

        /// <summary>
        /// Renders the drawing within the bounds; the callback sees each SVG element made, with
        /// the drawing it was made of.
        /// </summary>
        public SvgRenderer(Drawing drawing, Rect bounds, FontRenderingPolicy fontRenderingPolicy, string[] fonts, Action<XElement, Drawing>? elementCallback)
        {
            int width = Math.Max(1, (int)Math.Ceiling(bounds.Width));
            int height = Math.Max(1, (int)Math.Ceiling(bounds.Height));
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.PushTransform(new TranslateTransform(-bounds.X, -bounds.Y));
                context.DrawDrawing(drawing);
            }
            Result = ToSvg(visual, width, height);
            elementCallback?.Invoke((XElement)Result.FirstNode!, drawing);
        }

        /// <summary>
        /// An SVG of the given size whose one image is the visual rendered to a bitmap.
        /// </summary>
        internal static XElement ToSvg(Visual visual, int width, int height)
        {
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using var png = new MemoryStream();
            encoder.Save(png);

            return new XElement(SvgNamespace + "svg",
                new XAttribute("width", width),
                new XAttribute("height", height),
                new XAttribute("viewBox", $"0 0 {width} {height}"),
                new XElement(SvgNamespace + "image",
                    new XAttribute("width", width),
                    new XAttribute("height", height),
                    new XAttribute("href", "data:image/png;base64," + Convert.ToBase64String(png.ToArray()))));
        }

        public XElement Result { get; }
    }
}
