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

            var svg = SvgRenderer.ToSvg(element, width, height);

            string path = m_temporaryFileManager.GenerateTemporaryFilePath(".svg");
            new XDocument(svg).Save(path);
            return path;
        }
    }
}
