using System.Xml;
using System.Xml.Linq;
using ZallaRen.Communication;

namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
    /// <summary>
    /// The output settings of one channel of a data set: whether it is written, its scale factor,
    /// and whether it is a blank row kept for the layout. Stored as a Channel element.
    /// </summary>
    public sealed class ChannelSetting : IXmlLoadSave
    {
        public ChannelSetting()
        {
        }

        public ChannelSetting(string id, bool isIncluded)
            : this(id, isIncluded, 0, false)
        {
        }

        public ChannelSetting(string id, bool isIncluded, int scaleFactor, bool isBlank)
        {
            Id = id;
            IsIncluded = isIncluded;
            ScaleFactor = scaleFactor;
            IsBlank = isBlank;
        }

        public string Id { get; set; } = string.Empty;

        public bool IsIncluded { get; set; }

        public int ScaleFactor { get; set; }

        public bool IsBlank { get; set; }

        /// <exclude />
        public void LoadFromXml(XElement document)
        {
            Id = (string?)document.Attribute("Id") ?? string.Empty;
            IsIncluded = (bool?)document.Attribute("IsIncluded") ?? true;
            ScaleFactor = (int?)document.Attribute("ScaleFactor") ?? 0;
            IsBlank = (bool?)document.Attribute("IsBlank") ?? false;
        }

        /// <exclude />
        public void SaveToXml(XElement document)
        {
            document.Add(new XElement("Channel",
                new XAttribute("Id", Id),
                new XAttribute("IsIncluded", XmlConvert.ToString(IsIncluded)),
                new XAttribute("ScaleFactor", XmlConvert.ToString(ScaleFactor)),
                new XAttribute("IsBlank", XmlConvert.ToString(IsBlank))));
        }
    }
}
