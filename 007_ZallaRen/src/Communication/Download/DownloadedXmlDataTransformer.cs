using System.IO;
using System.Xml.Linq;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Reads a downloaded XML answer into a document.
    /// </summary>
    public sealed class DownloadedXmlDataTransformer : IDownloadedDataTransformer<XDocument>
    {
        public XDocument Transform(Stream streamOfData) => XDocument.Load(streamOfData);

        public string MimeType => XmlRequestData.MimeType;
    }
}
