using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	/// <summary>
	/// An entity that the user keeps as a favourite (IFavoriteSettings.Favorites): its name and
	/// the id of the favourite folder that holds it (null: none).
	/// </summary>
	public sealed record EntityFavorite(String Name, String FolderId);

	/// <summary>
	/// Writes an <see cref="EntityFavorite"/> as an element named "ef" with short child names, and
	/// reads it back, as the settings store it.
	/// </summary>
	public class EntityFavoriteTypeConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string);

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (value is not string text || text.Length == 0) {
				return null;
			}

			var element = XElement.Parse(text);
			return new EntityFavorite((string)element.Element("n"), (string)element.Element("f"));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if (destinationType != typeof(string) || value is not EntityFavorite favorite) {
				return null;
			}

			return new XElement("ef",
				new XElement("n", favorite.Name),
				favorite.FolderId == null ? null : new XElement("f", favorite.FolderId)).ToString();
		}
	}
}
