/*
 * Converts a meta attribute collection to and from an XML string, passing the writing and reading
 * of elements to the injected attribute serializer.
 */
using System.Xml.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Providers.Macro
{
    public class MetaAttributeCollectionSerializer : IMetaAttributeCollectionSerializer
    {
        private readonly IMetaAttributeSerializer m_metaAttributeSerializer;

        public MetaAttributeCollectionSerializer(IMetaAttributeSerializer metaAttributeSerializer)
        {
            m_metaAttributeSerializer = metaAttributeSerializer;
        }

        public string Serialize(MetaAttributeCollection meta, bool storeClientSideAttributes)
        {
            var document = new XDocument();

            // Attributes are written with no XML namespace, and storeClientSideAttributes is
            // passed through unchanged.
            m_metaAttributeSerializer.SaveToXml(meta, document, XNamespace.None, storeClientSideAttributes, false);

            return document.ToString();
        }

        public MetaAttributeCollection Deserialize(string meta)
        {
            var result = new MetaAttributeCollection();

            // A null string gives an empty collection rather than an error.
            if (meta == null)
                return result;

            // Malformed XML makes XDocument.Parse throw, and the parsed document must contain a
            // meta element.
            var document = XDocument.Parse(meta);

            m_metaAttributeSerializer.LoadFromXml(result, document.ElementOrThrow("meta"), false);

            return result;
        }
    }
}
