/*
 * Declares loading a MetaAttributeCollection from an XContainer, with or without a namespace, and
 * saving it to an XContainer or XmlWriter. Both save overloads leave client-side attributes and
 * database storage off by default; the namespace comes as XNamespace or a URI string.
 */
using System.Xml;
using System.Xml.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Communication.Entity
{
    public interface IMetaAttributeSerializer
    {
        void LoadFromXml(MetaAttributeCollection myMetaAttributes, XContainer document, bool makeReadOnly);

        void LoadFromXml(MetaAttributeCollection myMetaAttributes, 
            XContainer document, bool makeReadOnly, XNamespace xmlNamespace);

        void SaveToXml(MetaAttributeCollection myMetaAttributes, XContainer element,
            XNamespace xmlNamespace, bool storeClientSideAttributes = false, bool storeDatabase = false);
       
        void SaveToXml(MetaAttributeCollection myMetaAttributes, XmlWriter writer, 
            string xmlNamespaceUri, bool storeClientSideAttributes = false, bool storeDatabase = false);
    }
}
