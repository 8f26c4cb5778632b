using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Reads and writes meta attributes in the form documents embed them:
    /// <c>&lt;meta&gt;&lt;attr name="Region"&gt;us&lt;/attr&gt;...&lt;/meta&gt;</c>, all in the given namespace.
    /// The dictionary decides each attribute's type: an attribute that uses a value list has one
    /// <c>value</c> element per value, any other holds its text, several values joined by its list
    /// separator. Attributes that the dictionary does not know are skipped, a value that does not
    /// convert is logged and left out, and an attribute given twice throws
    /// <see cref="MetaAttributeAlreadyExistsException"/>.
    /// </summary>
    public sealed class MetaAttributeSerializer : IMetaAttributeSerializer
    {
        private readonly IDictionaryAttributeCollectionSource m_dictionarySource;
        private readonly IConverter m_converter;
        private readonly ILogger m_logger;

        public MetaAttributeSerializer(IDictionaryAttributeCollectionSource dictionarySource, IConverter converter, ILogger logger)
        {
            m_dictionarySource = dictionarySource;
            m_converter = converter;
            m_logger = logger;
        }

        public void LoadFromXml(MetaAttributeCollection myMetaAttributes, XContainer document, bool makeReadOnly)
            => LoadFromXml(myMetaAttributes, document, makeReadOnly, XNamespace.None);

        public void LoadFromXml(MetaAttributeCollection myMetaAttributes, XContainer document, bool makeReadOnly, XNamespace xmlNamespace)
        {
            IDictionaryAttributeCollection dictionary = m_dictionarySource.AttributeCollection;
            foreach (XElement element in document.Elements(xmlNamespace + "attr"))
            {
                var id = (string?)element.Attribute(xmlNamespace + "name");
                if (string.IsNullOrEmpty(id))
                {
                    m_logger.LogWarning("Missing attribute 'name' for element '" + element + "'");
                    continue;
                }

                if (!dictionary.TryGetValue(id, out DictionaryAttributeDefinition definition))
                {
                    m_logger.LogWarning("Attribute '" + id + "' not found in dictionary");
                    continue;
                }

                // Stored under the dictionary's own spelling.
                id = definition.Id;
                IEnumerable<string> texts = definition.UsesValueList
                    ? element.Elements(xmlNamespace + "value").Select(Text)
                    : definition.ListSeparator != null ? Text(element).Split(definition.ListSeparator.Value) : new[] { Text(element) };

                var values = new List<object>();
                foreach (string text in texts)
                {
                    try
                    {
                        values.Add(definition.ConvertValueFromInvariantString(text));
                    }
                    catch (Exception exception) when (exception is FormatException or InvalidCastException or OverflowException)
                    {
                        m_logger.LogError(exception, "Value '" + text + "' for attribute '" + id + "' could not be converted");
                    }
                }

                if (values.Count < 1)
                {
                    m_logger.LogWarning("Attribute '" + id + "' does not have any values");
                    continue;
                }

                try
                {
                    myMetaAttributes.Add(id, values.Count == 1 && !definition.UsesValueList ? values[0] : values);
                }
                catch (ArgumentException)
                {
                    throw new MetaAttributeAlreadyExistsException(id);
                }
            }

            if (makeReadOnly)
            {
                myMetaAttributes.MakeReadOnly();
            }
        }

        public void SaveToXml(MetaAttributeCollection myMetaAttributes, XContainer element, XNamespace xmlNamespace, bool storeClientSideAttributes = false, bool storeDatabase = false)
        {
            if (xmlNamespace == null)
            {
                throw new ArgumentNullException(nameof(xmlNamespace), "Use XNamespace.None instead.");
            }

            IDictionaryAttributeCollection dictionary = m_dictionarySource.AttributeCollection;
            var meta = new XElement(xmlNamespace + "meta");

            // Sorted by name, so that the same attributes always give the same XML.
            foreach (KeyValuePair<string, List<object>> pair in myMetaAttributes.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                if (pair.Value == null || pair.Value.Count == 0 || !dictionary.TryGetValue(pair.Key, out DictionaryAttributeDefinition definition))
                {
                    continue;
                }

                // "Database" is written when asked for even though it is a client side attribute.
                if (definition.IsClientSide && !storeClientSideAttributes && !(storeDatabase && definition.Id == "Database"))
                {
                    continue;
                }

                var attr = new XElement(xmlNamespace + "attr", new XAttribute(xmlNamespace + "name", pair.Key));
                if (definition.UsesValueList)
                {
                    attr.Add(pair.Value.Select(value => new XElement(xmlNamespace + "value", ToText(value))));
                }
                else if (pair.Value.Count == 1)
                {
                    attr.Add(ToText(pair.Value[0]));
                }
                else if (definition.ListSeparator != null)
                {
                    attr.Add(string.Join(definition.ListSeparator.Value.ToString(CultureInfo.InvariantCulture), pair.Value.Select(ToText)));
                }
                else
                {
                    throw new InvalidOperationException("Meta attribute " + pair.Key + " has multiple values but no ListSeparator");
                }

                meta.Add(attr);
            }

            element.Add(meta);
        }

        public void SaveToXml(MetaAttributeCollection myMetaAttributes, XmlWriter writer, string xmlNamespaceUri, bool storeClientSideAttributes = false, bool storeDatabase = false)
        {
            var container = new XDocument();
            SaveToXml(myMetaAttributes, container, XNamespace.Get(xmlNamespaceUri ?? string.Empty), storeClientSideAttributes, storeDatabase);
            container.Root!.WriteTo(writer);
        }

        private string ToText(object value) => DictionaryAttributeDefinition.ConvertValueToInvariantString(value, m_converter);

        // The first text node when there is one, so that markup after it is not read as the value.
        private static string Text(XElement element) => element.FirstNode is XText text ? text.Value : element.Value;
    }
}
