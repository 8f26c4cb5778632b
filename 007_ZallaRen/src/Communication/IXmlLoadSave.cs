using System.Xml.Linq;

namespace ZallaRen.Communication
{
	/// <summary>
	/// This interface allows an item to LoadFromXMl or SaveToXml to an element in an Xml
	/// </summary>
	public interface IXmlLoadSave
	{
		/// <summary>
		/// Loads the object from XML.
		/// </summary>
		/// <param name="document">The document.</param>
		void LoadFromXml(XElement document);

		/// <summary>
		/// Saves to xml.
		/// </summary>
		/// <param name="document">The document.</param>
		void SaveToXml(XElement document);
	}
}
