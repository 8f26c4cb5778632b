/*
 * Contract for reading a MetaAttributeCollection from XML and writing it back out. Writing goes
 * either into an XContainer tree or through a streaming XmlWriter.
 */
namespace ZallaRen.Communication.Entity;

using System.Xml;
using System.Xml.Linq;

using ZallaRen.Common.Entities;

public interface IMetaAttributeSerializer
{
	void LoadFromXml(MetaAttributeCollection myMetaAttributes, XContainer document, bool makeReadOnly);

	void LoadFromXml(MetaAttributeCollection myMetaAttributes, XContainer document, bool makeReadOnly, XNamespace xmlNamespace);

	/// <summary>
	/// Both save overloads leave client-side attributes and database data out unless their flags
	/// are set.
	/// </summary>
	void SaveToXml(MetaAttributeCollection myMetaAttributes, XContainer element, XNamespace xmlNamespace, bool storeClientSideAttributes = false, bool storeDatabase = false);

	void SaveToXml(MetaAttributeCollection myMetaAttributes, XmlWriter writer, string xmlNamespaceUri, bool storeClientSideAttributes = false, bool storeDatabase = false);
}
