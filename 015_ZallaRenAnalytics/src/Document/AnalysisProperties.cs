/*
 * Converts between an XML layout of named properties and an immutable search tree keyed by name,
 * and pairs such a tree with a Guid id. Deserialization turns each Properties child element into a
 * nested subtree and each Property child element into a typed leaf read from its Value element.
 * Serialization walks the tree's pairs and writes the same shape back, recursing on nested maps.
 * Equality and hashing combine the id with the property store.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using ZallaRen.Collections;
using ZallaRen.Utilities;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Analysis properties serialized and desirialized on the 
    /// Analysis2Document format.
    /// </summary>
    public sealed class AnalysisProperties : ManuscriptPropertiesBase
    {
        /// <summary>
        /// Path to the analysis document xml schema.
        /// </summary>
        public static readonly XNamespace DocumentXmlNamespace =
            (XNamespace) "http://schemas.garderen.eu/2009/analysisproperties";

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisProperties" /> class.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="documentPropertyStore">The project property store.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="documentPropertyStore" /> is <b>null</b>.</exception>
        public AnalysisProperties(Guid id, ImmutableSearchTree<string, object> documentPropertyStore)
            : base(documentPropertyStore)
        {
            Id = id;
        }

        /// <summary>
        /// Gets the id and the instance id of the story.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Recurses once per nested Properties element. Child elements in other namespaces or with
        /// other local names are skipped, and an empty container yields the empty tree.
        /// </summary>
        public static ImmutableSearchTree<string, object> DeserializeAnalysisProperties(XContainer propertiesXml)
        {
            var tree = ImmutableSearchTree<string, object>.Empty;
            foreach (XElement element in propertiesXml.Elements())
            {
                if (element.Name == DocumentXmlNamespace + "Properties")
                {
                    var name = (string)element.AttributeOrThrow(DocumentXmlNamespace + "Name");
                    // Names without the channel prefix are interned so repeated property names
                    // share one string instance; names carrying the prefix are kept as read.
                    if (!name.StartsWithOrdinal(ChannelPropertyPrefix))
                    {
                        name = string.Intern(name);
                    }
                    // Add returns a new tree, so the result must be reassigned for the entry to
                    // survive the loop.
                    tree = tree.Add(name, DeserializeAnalysisProperties(element));
                }
                else if (element.Name == DocumentXmlNamespace + "Property")
                {
                    var name = (string)element.AttributeOrThrow(DocumentXmlNamespace + "Name");
                    name = string.Intern(name);
                    XElement valueElement = element.ElementOrThrow(DocumentXmlNamespace + "Value");
                    tree = tree.Add(name, valueElement.GetTypedValue());
                }
            }
            return tree;
        }

        /// <summary>
        /// Writes one child per pair: nested maps become Properties elements, and other values
        /// become Property elements holding a typed Value element.
        /// </summary>
        public static XElement SerializeAnalysisProperties(IImmutableMap<string, object> tree, IConverter converter)
        {
            XElement propertiesElement = new XElement(DocumentXmlNamespace + "Properties");

            foreach ((string name, object? value) in tree.Pairs)
            {
                XElement? childElement;
                if (value is IImmutableMap<string, object> childTree)
                {
                    try
                    {
                        childElement = SerializeAnalysisProperties(childTree, converter);
                    }
                    catch (InvalidOperationException ex)
                    {
                        // Wrapping at each level builds a chain of messages from the outer key
                        // inward: a failure under key b nested inside key a gives an outer error
                        // naming 'a' whose inner exception names 'b'.
                        throw new InvalidOperationException("Error serializing nested element '" + name + "'", ex);
                    }

                }
                else
                {
                    // A null leaf has no typed value to write, so serialization stops here with
                    // the key named in the message.
                    if (value == null)
                    {
                        throw new InvalidOperationException("Value was null for element '" + name + "'");
                    }

                    childElement = new XElement(
                        DocumentXmlNamespace + "Property",
                        new object[]
                        {CreateTypedPrimitiveElement(DocumentXmlNamespace + "Value", value, converter),});
                }

                // The Name attribute is added in both branches, so nested Properties elements also
                // carry their key, as Deserialize reads it.
                childElement.Add(new XAttribute(DocumentXmlNamespace + "Name", name));
                propertiesElement.Add(childElement);
            }

            return propertiesElement;
        }

        private static XElement CreateTypedPrimitiveElement(XName name, object value, IConverter converter)
        {
            var returnValue = new XElement(name);
            returnValue.SetTypedValue(value, converter);

            return returnValue;
        }

        public override bool Equals(object obj)
        {
            var other = obj as AnalysisProperties;

            // Two instances are equal only with the same id and equal property stores.
            return other != null && Id == other.Id && ManuscriptPropertyStore.Equals(other.ManuscriptPropertyStore);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode() ^ base.GetHashCode();
        }
    }
}
