/*
 * Converts manuscript property strings to references and back, builds an XML store element, and
 * fills the store from a document element; each returns a bool.
 */
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    public interface IDocumentStringStore
    {
        bool ConvertPropertiesToReferences(ManuscriptPropertiesBase properties);
        bool ConvertPropertiesToString(ManuscriptPropertiesBase properties);
        XElement CreateStoreElement();
        bool PopulateStoreFromDocument(XElement document);
    }
}
