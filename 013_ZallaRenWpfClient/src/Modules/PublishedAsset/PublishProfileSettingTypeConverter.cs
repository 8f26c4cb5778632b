using System;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Modules.PublishedAsset
{
    /// <summary>
    /// Writes a <see cref="PublishProfileSetting"/> as an element named "pp" with short child names
    /// (one "s" element per size; a width size has no height), and reads it back, as
    /// IPublishProfileSettings stores its items.
    /// </summary>
    public class PublishProfileSettingTypeConverter : XmlElementTypeConverter<PublishProfileSetting>
    {
        protected override PublishProfileSetting Read(XElement element)
        {
            var sizes = element.Elements("s")
                .Select(s => new PublishProfileSizeItem((string)s.Element("n"), (double)s.Element("w"), (double?)s.Element("h"),
                    Enum.Parse<ChartSizeUnit>((string)s.Element("u"))))
                .ToArray();
            return new PublishProfileSetting((string)element.Element("n"), (bool)element.Element("c"), sizes, (int)element.Element("v"));
        }

        protected override XElement Write(PublishProfileSetting profile)
        {
            return new XElement("pp",
                new XElement("n", profile.Name),
                new XElement("c", profile.UseCurrentSize),
                new XElement("v", profile.Version),
                (profile.Sizes ?? []).Select(s => new XElement("s",
                    new XElement("n", s.Name),
                    new XElement("w", s.Width),
                    s.Height == null ? null : new XElement("h", s.Height.Value),
                    new XElement("u", s.Unit))));
        }
    }
}
