// Stand-in for the OLE document object, the embedding server that puts a chart on the clipboard as
// an embedded or linked document object with its metafile pictures: no OLE server or metafile
// writer runs here, so the chart goes to the clipboard as the pictures that WPF makes (a bitmap for
// every picture format asked for, SVG through the SVG renderer stand-in), with its style and its
// link to the document.
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.Metadata.Style.Chart;
using ZallaRen.WpfClient.Svg;

namespace ZallaRen.WpfClient.OLE
{
    public sealed class DocumentOleObject : IDataObject
    {
        private readonly DataObject m_data = new DataObject();
        private const ChartClipboardFormats PictureFormats = ChartClipboardFormats.Bitmap | ChartClipboardFormats.Emf | ChartClipboardFormats.Wmf | ChartClipboardFormats.Ole | ChartClipboardFormats.ImageAndLink;

        private StyleData? m_style;

        /// <summary>
        /// The style of the selected chart element, copied with the chart.
        /// </summary>
        public StyleData? Style
        {
            get => m_style;
            set
            {
                m_style = value;
                if (value != null)
                    m_data.SetData(typeof(StyleData), value);
            }
        }

        /// <summary>
        /// Puts the chart element as it stands on screen into the formats asked for.
        /// </summary>
        public void InitFromDocument(
            IPerDocumentResolver resolver,
            ChartClipboardFormats clipboardFormats,
            ChartClipboardFormats embeddedFormats,
            bool includeLink,
            FrameworkElement element,
            Guid analysisId,
            Size sizeInUnit,
            ChartSizeUnit unit,
            FontRenderingPolicy fontRenderingPolicy,
            string[]? fonts = null,
            ImageLinkInfo? imageLinkInfo = null)
        {
            int width = Math.Max(1, (int)Math.Ceiling(element.ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(element.ActualHeight));
            if ((clipboardFormats & PictureFormats) != 0)
            {
                var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(element);
                bitmap.Freeze();
                m_data.SetImage(bitmap);
            }
            if (clipboardFormats.HasFlag(ChartClipboardFormats.Svg))
            {
                var svg = new XDocument(SvgRenderer.ToSvg(element, width, height)).ToString();
                m_data.SetData("image/svg+xml", new MemoryStream(Encoding.UTF8.GetBytes(svg)));
            }
            if (imageLinkInfo == null && includeLink)
                ImageLinkInfo.TryCreate(resolver, null, analysisId, out imageLinkInfo);
            if (imageLinkInfo != null)
                m_data.SetText(imageLinkInfo.Link);
        }
    
        public object GetData(string format) => m_data.GetData(format);

        public object GetData(Type format) => m_data.GetData(format);

        public object GetData(string format, bool autoConvert) => m_data.GetData(format, autoConvert);

        public bool GetDataPresent(string format) => m_data.GetDataPresent(format);

        public bool GetDataPresent(Type format) => m_data.GetDataPresent(format);

        public bool GetDataPresent(string format, bool autoConvert) => m_data.GetDataPresent(format, autoConvert);

        public string[] GetFormats() => m_data.GetFormats();

        public string[] GetFormats(bool autoConvert) => m_data.GetFormats(autoConvert);

        public void SetData(object data) => m_data.SetData(data);

        public void SetData(string format, object data) => m_data.SetData(format, data);

        public void SetData(Type format, object data) => m_data.SetData(format, data);

        public void SetData(string format, object data, bool autoConvert) => m_data.SetData(format, data, autoConvert);
}
}
