using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	/// <summary>
	/// A folder of favourites (IFavoriteSettings.Folders, by id): its id, name and the id of the
	/// folder it sits in (null: the top).
	/// </summary>
	public sealed record EntityFavoriteFolder(String Id, String Name, String ParentId);

	/// <summary>
	/// Writes an <see cref="EntityFavoriteFolder"/> as an element named "eff" with short child
	/// names, and reads it back, as the settings store it.
	/// </summary>
	public class EntityFavoriteFolderTypeConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string);

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (value is not string text || text.Length == 0) {
				return null;
			}

			var element = XElement.Parse(text);
			return new EntityFavoriteFolder((string)element.Element("i"), (string)element.Element("n"), (string)element.Element("p"));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if (destinationType != typeof(string) || value is not EntityFavoriteFolder folder) {
				return null;
			}

			return new XElement("eff",
				new XElement("i", folder.Id),
				new XElement("n", folder.Name),
				folder.ParentId == null ? null : new XElement("p", folder.ParentId)).ToString();
		}
	}
}
