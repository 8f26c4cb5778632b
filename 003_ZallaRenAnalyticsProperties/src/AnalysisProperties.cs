using System;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Collections;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Analysis properties.
    /// </summary>
    public sealed class AnalysisProperties
        : ManuscriptPropertiesBase
    {
        /// <summary>
        /// Create and clear.
        /// </summary>
        public AnalysisProperties(Guid id)
            : this(id, ImmutableSearchTree<string, object>.Empty)
        {
        }

        /// <summary>
        /// Create given property store.
        /// </summary>
        [JsonConstructor]
        public AnalysisProperties(Guid id, ImmutableSearchTree<string, object> manuscriptPropertyStore)
            : base(manuscriptPropertyStore)
        {
            Id = id;
        }

        /// <summary>
        /// Get the document id.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Get the XML namespace for the document model.
        /// </summary>
        public static readonly XNamespace DocumentXmlNamespace = "http://schemas.garderen.eu/2009/analysisproperties";

        /// <summary>
        /// Get properties XName.
        /// </summary>
        private static readonly XName PropertiesName = DocumentXmlNamespace + "Properties";

        /// <summary>
        /// Get name XName.
        /// </summary>
        private static readonly XName NameName = DocumentXmlNamespace + "Name";

        /// <summary>
        /// Get property XName.
        /// </summary>
        private static readonly XName PropertyName = DocumentXmlNamespace + "Property";

        /// <summary>
        /// Get value XName.
        /// </summary>
        private static readonly XName ValueName = DocumentXmlNamespace + "Value";

        /// <summary>
        /// Deserialize analysis properties from XML.
        /// </summary>
        public static ImmutableSearchTree<string, object> DeserializeAnalysisProperties(XContainer propertiesXml)
        {
            var tree = ImmutableSearchTree<string, object>.Empty;
            foreach (var element in propertiesXml.Elements())
            {
                if (element.Name == PropertiesName)
                {
                    // A nested Properties element without a Name attribute makes deserialization
                    // throw.
                    var name = (string)element.AttributeOrThrow(NameName);

                    // Interning handles the case where many channel properties are serialized in the catalog.
                    // Channel ids are not interned.
                    if (!name.StartsWithOrdinal("#ch"))
                    {
                        // Channel ids are left un-interned so that many unique ids do not fill the
                        // intern pool.
                        name = string.Intern(name);
                    }

                    // Nested Properties elements recurse, so the tree mirrors the depth of the
                    // XML.
                    tree = tree.Add(name, DeserializeAnalysisProperties(element));
                }
                else if (element.Name == PropertyName)
                {
                    var name = (string)element.AttributeOrThrow(NameName);
                    name = string.Intern(name);
                    // Leaf values take their type from the typed Value element; property names are
                    // always interned because the same names repeat.
                    tree = tree.Add(name, element.ElementOrThrow(ValueName).GetTypedValue());
                }
            }

            return tree;
        }

        /// <summary>
        /// Serialize analysis properties to XML.
        /// </summary>
        public static XElement SerializeAnalysisProperties(IImmutableMap<string, object> tree, IConverter converter)
        {
            var propertiesXml = new XElement(PropertiesName);
            foreach (var (name, value) in tree.Pairs)
            {
                XElement xml;
                if (value is IImmutableMap<string, object> properties)
                {
                    try
                    {
                        xml = SerializeAnalysisProperties(properties, converter);
                    }
                    catch (InvalidOperationException e)
                    {
                        // Each nesting level wraps the error with its own name, so the message
                        // traces the path to the failing entry.
                        throw new InvalidOperationException("Error serializing nested element '" + name + "'", e);
                    }
                }
                else if (value == null)
                {
                    // Null values cannot be written as typed elements, so serialization fails
                    // rather than dropping the entry.
                    throw new InvalidOperationException("Value was null for element '" + name + "'");
                }
                else
                {
                    xml = new(PropertyName, CreateTypedPrimitiveElement(ValueName, value, converter));
                }

                // The name goes into an attribute on both leaf and nested elements, matching what
                // DeserializeAnalysisProperties reads back.
                xml.Add(new XAttribute(NameName, name));
                propertiesXml.Add(xml);
            }

            return propertiesXml;
        }

        private static XElement CreateTypedPrimitiveElement(XName name, object value, IConverter converter)
        {
            var element = new XElement(name);
            element.SetTypedValue(value, converter);
            return element;
        }

        /// <summary>
        /// Equals value but exclude channels.
        /// </summary>
        public bool EqualsExceptChannels(object obj)
        {
            // Quick fail if different types.
            var that = obj as AnalysisProperties;
            if (that == null)
            {
                return false;
            }

            // Analyses with different ids are never equal, even when their properties match.
            if (Id != that.Id)
            {
                return false;
            }

            // Quick fail if the number of non-channel keys differs.
            if (this.ManuscriptPropertyStore.Keys.Count(k => !k.StartsWithOrdinalIgnoreCase("#ch")) !=
                that.ManuscriptPropertyStore.Keys.Count(k => !k.StartsWithOrdinalIgnoreCase("#ch")))
            {
                // Channel keys are counted case-insensitively here, whereas the deserializer tests
                // its "#ch" prefix case-sensitively.
                return false;
            }

            // Exclude analysis channel ids.
            return ImmutableSearchTreeHelpers.EqualsExceptChannels(
                this.ManuscriptPropertyStore, 
                that.ManuscriptPropertyStore);
        }

        /// <summary>
        /// Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var that = obj as AnalysisProperties;
            // The store is compared through object.Equals, which calls the store's own equality
            // override.
            return that != null && Id == that.Id && ((object)ManuscriptPropertyStore).Equals(that.ManuscriptPropertyStore);
        }

        /// <summary>
        /// Get hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Equal instances share both id and store, so the combined hash matches Equals.
            return Id.GetHashCode() ^ base.GetHashCode();
        }
    }
}
