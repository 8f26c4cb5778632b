using System;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions;

/// <summary>
/// Writes an <see cref="EventSubscription"/> as an element named "es" with short child names (one
/// "e" element per event type), and reads it back, as the subscription settings store it.
/// </summary>
public class EventSubscriptionTypeConverter : XmlElementTypeConverter<EventSubscription>
{
    protected override EventSubscription Read(XElement element)
    {
        return new EventSubscription(new Mri((string)element.Element("p"), false), (bool)element.Element("c"),
            (bool)element.Element("t"), (bool)element.Element("s"), element.Elements("e").Select(e => (string)e).ToList());
    }

    protected override XElement Write(EventSubscription subscription)
    {
        return new XElement("es",
            new XElement("p", subscription.Path.ToString()),
            new XElement("c", subscription.IncludeChildren),
            new XElement("t", subscription.ShowToast),
            new XElement("s", subscription.ShowOnStartPage),
            (subscription.EventTypes ?? []).Select(e => new XElement("e", e)));
    }
}
