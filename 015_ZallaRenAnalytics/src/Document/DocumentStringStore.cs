/*
 * Swaps string-valued properties for integer references into a shared table and back again, and
 * writes or reads that table as XML. The base virtual ConvertProperties does nothing and returns
 * false, so a subclass must override it and call Convert for each property name. When saving, call
 * ConvertPropertiesToReferences and then CreateStoreElement. When loading, call
 * PopulateStoreFromDocument and then ConvertPropertiesToString. Saving fills only the
 * string-to-reference map, and loading fills only the reverse map.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Extensions;

using System.Xml.Linq;

namespace ZallaRen.Analytics.Document
{
    public class DocumentStringStore : IDocumentStringStore
    {
        public DocumentStringStore()
        {
        }

        public bool ConvertPropertiesToReferences(ManuscriptPropertiesBase properties)
        {
            return ConvertProperties(properties, true);
        }

        public bool ConvertPropertiesToString(ManuscriptPropertiesBase properties)
        {
            // Short-circuits to false without converting anything when no store items have been
            // loaded.
            return (m_referenceAndString.Count != 0) && ConvertProperties(properties, false);
        }

        public XElement CreateStoreElement()
        {
            XElement result = new XElement(RootElementName);
            result.Add(new XAttribute(XNamespace.Xmlns + "m", StringStoreNamespace));

            foreach (KeyValuePair<string, int> stringAndReference in m_stringAndReference)
            {
                XElement storeItem = new XElement(StoreItemElementName);
                storeItem.Add(new XAttribute(StoreItemAttributeReference, stringAndReference.Value));
                storeItem.Value = stringAndReference.Key;

                result.Add(storeItem);
            }

            return result;
        }

        public bool PopulateStoreFromDocument(XElement document)
        {
            XElement root = document.Element(RootElementName);
            if (root == null)
            {
                return false;
            }

            foreach (XElement storeItem in root.Elements(StoreItemElementName))
            {
                // The explicit int cast throws if the attribute is not an integer. A repeated
                // reference makes the following Add throw.
                int reference = (int)storeItem.AttributeOrThrow(StoreItemAttributeReference);
                m_referenceAndString.Add(reference, storeItem.Value);
            }

            // A root element with no items also yields false, just as a missing root does.
            return m_referenceAndString.Count != 0;
        }

        private bool ConvertProperties(ManuscriptPropertiesBase properties, bool convertToReferences)
        {
            string analysisName = properties.GetProperty<string>("Analysis", null);
            return ConvertProperties(properties, convertToReferences, analysisName);
        }

        /// <summary>
        /// analysisName comes from the "Analysis" property and may be null. Overrides decide which
        /// names to pass to Convert.
        /// </summary>
        protected virtual bool ConvertProperties(ManuscriptPropertiesBase properties, bool convertToReferences, string analysisName)
        {
            return false;
        }

        protected void Convert(string name, ManuscriptPropertiesBase properties, bool convertToReferences)
        {
            string referenceName = name + @"StringStoreReference";

            if (convertToReferences)
            {
                if (properties.TryGetProperty(name, null, out string value))
                {
                    if (!m_stringAndReference.TryGetValue(value, out int reference))
                    {
                        // Entries are never removed, so the count is the next free index. For
                        // example, "a", "b", "a" map to 0, 1, 0.
                        reference = m_stringAndReference.Count;
                        m_stringAndReference.Add(value, reference);
                    }

                    properties.StoreProperty(referenceName, reference);
                    // Clears the string so only the reference is kept with the properties.
                    properties.StoreProperty(name, default(string));
                }
                else
                {
                    // A missing string also clears any stale reference left from an earlier
                    // conversion.
                    properties.StoreProperty(referenceName, default(int?));
                }
            }
            else
            {
                // If the reference is absent from the loaded table, both properties stay
                // unchanged.
                if (properties.TryGetProperty(referenceName, null, out int reference) && m_referenceAndString.TryGetValue(reference, out string value))
                {
                    properties.StoreProperty(name, value);
                    properties.StoreProperty(referenceName, default(int?));
                }
            }
        }

        private static readonly XNamespace StringStoreNamespace = @"http://schemas.vendor.example/2022/stringstore";
        private static readonly XName RootElementName = StringStoreNamespace + @"StringStore";
        private static readonly XName StoreItemElementName = StringStoreNamespace + @"StoreItem";
        private static readonly XName StoreItemAttributeReference = StringStoreNamespace + @"Reference";

        /// <summary>
        /// The forward map deduplicates strings while saving, and the reverse map resolves
        /// references after loading.
        /// </summary>
        private readonly Dictionary<string, int> m_stringAndReference = new Dictionary<string, int>();
        private readonly Dictionary<int, string> m_referenceAndString = new Dictionary<int, string>();
    }
}
