using System;
using System.Xml.Linq;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.EntityBookmarks {
	/// <summary>
	/// A bookmark: its id, the link it points at, its title and the id of its folder.
	/// </summary>
	public sealed record Bookmark(Guid Id, Mri Link, String Title, Guid FolderId);

	/// <summary>
	/// Writes a <see cref="Bookmark"/> as an element named "b" with short child names, and reads it
	/// back, as the settings store it.
	/// </summary>
	public class BookmarkConverter : XmlElementTypeConverter<Bookmark> {
		protected override Bookmark Read(XElement element) {
			return new Bookmark((Guid)element.Element("i"), new Mri((string)element.Element("l"), false),
				(string)element.Element("t"), (Guid)element.Element("f"));
		}

		protected override XElement Write(Bookmark bookmark) {
			return new XElement("b",
				new XElement("i", bookmark.Id),
				new XElement("l", bookmark.Link.ToString()),
				new XElement("t", bookmark.Title),
				new XElement("f", bookmark.FolderId));
		}
	}
}
