// Stand-in for the XAML-to-SVG renderer, which no served package has: the element is rendered to a
// bitmap, and the SVG file written holds that bitmap as its one image.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Svg
{
    public sealed class RenderToSvg : IRenderToSvg
    {
        private static readonly XNamespace SvgNamespace = "http://www.w3.org/2000/svg";

        private readonly ITemporaryFileManager m_temporaryFileManager;

        public RenderToSvg(ITemporaryFileManager temporaryFileManager)
        {
            m_temporaryFileManager = temporaryFileManager;
        }

        /// <summary>
        /// Writes the element as it stands on screen to a temporary SVG file and returns its path.
        /// </summary>
        public string SaveToFile(object xaml)
        {
            var element = (FrameworkElement)xaml;
            int width = Math.Max(1, (int)Math.Ceiling(element.ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(element.ActualHeight));

            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using var png = new MemoryStream();
            encoder.Save(png);

            var svg = new XElement(SvgNamespace + "svg",
                new XAttribute("width", width),
                new XAttribute("height", height),
                new XAttribute("viewBox", $"0 0 {width} {height}"),
                new XElement(SvgNamespace + "image",
                    new XAttribute("width", width),
                    new XAttribute("height", height),
                    new XAttribute("href", "data:image/png;base64," + Convert.ToBase64String(png.ToArray()))));

            string path = m_temporaryFileManager.GenerateTemporaryFilePath(".svg");
            new XDocument(svg).Save(path);
            return path;
        }
    }
}
