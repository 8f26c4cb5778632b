using System;
using System.Xml.Linq;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.EntityBookmarks {
	/// <summary>
	/// A bookmark folder: its id, name and the id of the folder it sits in (Guid.Empty: the top).
	/// </summary>
	public sealed record Folder(Guid Id, String Name, Guid ParentId);

	/// <summary>
	/// Writes a <see cref="Folder"/> as an element named "bf" with short child names, and reads it
	/// back, as the settings store it.
	/// </summary>
	public class FolderConverter : XmlElementTypeConverter<Folder> {
		protected override Folder Read(XElement element) {
			return new Folder((Guid)element.Element("i"), (string)element.Element("n"), (Guid)element.Element("p"));
		}

		protected override XElement Write(Folder folder) {
			return new XElement("bf",
				new XElement("i", folder.Id),
				new XElement("n", folder.Name),
				new XElement("p", folder.ParentId));
		}
	}
}
