using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Modules.EntityBookmarks {
	/// <summary>
	/// A bookmark folder: its id, name and the id of the folder it sits in (Guid.Empty: the top).
	/// </summary>
	public sealed record Folder(Guid Id, String Name, Guid ParentId);

	/// <summary>
	/// Writes a <see cref="Folder"/> as an element named "bf" with short child names, and reads it
	/// back, as the settings store it.
	/// </summary>
	public class FolderConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string);

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (value is not string text || text.Length == 0) {
				return null;
			}

			var element = XElement.Parse(text);
			return new Folder((Guid)element.Element("i"), (string)element.Element("n"), (Guid)element.Element("p"));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if (destinationType != typeof(string) || value is not Folder folder) {
				return null;
			}

			return new XElement("bf",
				new XElement("i", folder.Id),
				new XElement("n", folder.Name),
				new XElement("p", folder.ParentId)).ToString();
		}
	}
}
