using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Modules.PublishedAsset
{
    /// <summary>
    /// Writes a <see cref="PublishProfileSetting"/> as an element named "pp" with short child names
    /// (one "s" element per size; a width size has no height), and reads it back, as
    /// IPublishProfileSettings stores its items.
    /// </summary>
    public class PublishProfileSettingTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is not string text || text.Length == 0)
            {
                return null;
            }

            var element = XElement.Parse(text);
            var sizes = element.Elements("s")
                .Select(s => new PublishProfileSizeItem((string)s.Element("n"), (double)s.Element("w"), (double?)s.Element("h"),
                    Enum.Parse<ChartSizeUnit>((string)s.Element("u"))))
                .ToArray();
            return new PublishProfileSetting((string)element.Element("n"), (bool)element.Element("c"), sizes, (int)element.Element("v"));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string) || value is not PublishProfileSetting profile)
            {
                return null;
            }

            return new XElement("pp",
                new XElement("n", profile.Name),
                new XElement("c", profile.UseCurrentSize),
                new XElement("v", profile.Version),
                (profile.Sizes ?? []).Select(s => new XElement("s",
                    new XElement("n", s.Name),
                    new XElement("w", s.Width),
                    s.Height == null ? null : new XElement("h", s.Height.Value),
                    new XElement("u", s.Unit)))).ToString();
        }
    }
}
