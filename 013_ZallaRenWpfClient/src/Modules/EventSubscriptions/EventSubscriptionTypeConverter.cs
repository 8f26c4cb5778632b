using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions;

/// <summary>
/// Writes an <see cref="EventSubscription"/> as an element named "es" with short child names (one
/// "e" element per event type), and reads it back, as the subscription settings store it.
/// </summary>
public class EventSubscriptionTypeConverter : TypeConverter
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
        return new EventSubscription(new Mri((string)element.Element("p"), false), (bool)element.Element("c"),
            (bool)element.Element("t"), (bool)element.Element("s"), element.Elements("e").Select(e => (string)e).ToList());
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType != typeof(string) || value is not EventSubscription subscription)
        {
            return null;
        }

        return new XElement("es",
            new XElement("p", subscription.Path.ToString()),
            new XElement("c", subscription.IncludeChildren),
            new XElement("t", subscription.ShowToast),
            new XElement("s", subscription.ShowOnStartPage),
            (subscription.EventTypes ?? []).Select(e => new XElement("e", e))).ToString();
    }
}
