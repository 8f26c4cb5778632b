using System;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// An entity as the server sends it: a result element naming it and its type, with its meta
    /// attributes and, for a series, its observations and revisions:
    /// <code><![CDATA[
    /// <result identifier="usgdp" type="TimeSeries" lastModified="2024-05-02T08:00:00Z" lastModifiedBy="stats">
    ///   <meta><attr name="Frequency">Quarterly</attr><attr name="Region"><value>US</value></attr></meta>
    ///   <observations><o d="2020-03-31">19010.8</o>...</observations>
    ///   <revisions><revision time="2024-04-25T12:30:00Z"><o d="2020-03-31">19011.2</o>...</revision></revisions>
    /// </result>
    /// ]]></code>
    /// The whole element is kept as the payload.
    /// </summary>
    public sealed class EntityData : IEntityData
    {
        public EntityData(string primaryName, string entityType, MetaAttributeCollection metaAttributes, XContainer payload, int? serverId = null)
        {
            PrimaryName = primaryName;
            EntityType = entityType;
            MetaAttributes = metaAttributes;
            Payload = payload;
            ServerId = serverId;
        }

        public string PrimaryName { get; }

        public string EntityType { get; }

        public MetaAttributeCollection MetaAttributes { get; }

        public XContainer Payload { get; }

        public int? ServerId { get; }

        public static DateTime? GetLastModified(XElement fragment) => (DateTime?)fragment.Attribute("lastModified");

        public static string GetLastModifiedBy(XElement fragment) => (string)fragment.Attribute("lastModifiedBy");

        /// <summary>
        /// Reads a result element; an attribute holds one value as its text or several as value
        /// elements.
        /// </summary>
        public static EntityData LoadFromXml(XElement result)
        {
            var metaAttributes = new MetaAttributeCollection();
            foreach (var attribute in result.Elements("meta").Elements("attr"))
            {
                var name = (string)attribute.Attribute("name");
                var values = attribute.Elements("value").ToList();
                if (values.Count == 0)
                {
                    metaAttributes.Add(name, attribute.Value);
                }
                else
                {
                    metaAttributes.Add(name, values.Select(v => (object)v.Value).ToList());
                }
            }
            metaAttributes.MakeReadOnly();
            return new EntityData((string)result.Attribute("identifier"), (string)result.Attribute("type"), metaAttributes, result, (int?)result.Attribute("serverId"));
        }

        /// <summary>
        /// Adds the entity, as it was received, to the element.
        /// </summary>
        public void SaveAllToXml(XElement parent) => parent.Add(new XElement((XElement)Payload));

        /// <summary>
        /// Adds the entity with its payload to the element; its revision history only when
        /// <paramref name="saveHistories"/> is set.
        /// </summary>
        public void SaveAllToXmlIncludingPayload(XElement rootElement, bool saveHistories)
        {
            var element = new XElement((XElement)Payload);
            if (!saveHistories)
                element.Elements("revisions").Remove();
            rootElement.Add(element);
        }

        public override string ToString() => $"{EntityType} {PrimaryName}";
    }
}
