using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;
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
	public class BookmarkConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string);

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (value is not string text || text.Length == 0) {
				return null;
			}

			var element = XElement.Parse(text);
			return new Bookmark((Guid)element.Element("i"), new Mri((string)element.Element("l"), false),
				(string)element.Element("t"), (Guid)element.Element("f"));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if (destinationType != typeof(string) || value is not Bookmark bookmark) {
				return null;
			}

			return new XElement("b",
				new XElement("i", bookmark.Id),
				new XElement("l", bookmark.Link.ToString()),
				new XElement("t", bookmark.Title),
				new XElement("f", bookmark.FolderId)).ToString();
		}
	}
}
