using System;
using System.Xml.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	/// <summary>
	/// An entity that the user keeps as a favourite (IFavoriteSettings.Favorites): its name and
	/// the id of the favourite folder that holds it (null: none). Favourites are time series
	/// (EditEntityFavoriteController keeps them under that type).
	/// </summary>
	public sealed record EntityFavorite(String Name, String FolderId) : IEntityIdentifier {
		String IEntityIdentifier.PrimaryName => Name;

		String IEntityIdentifier.EntityType => "TimeSeries";
	}

	/// <summary>
	/// Writes an <see cref="EntityFavorite"/> as an element named "ef" with short child names, and
	/// reads it back, as the settings store it.
	/// </summary>
	public class EntityFavoriteTypeConverter : XmlElementTypeConverter<EntityFavorite> {
		protected override EntityFavorite Read(XElement element) {
			return new EntityFavorite((string)element.Element("n"), (string)element.Element("f"));
		}

		protected override XElement Write(EntityFavorite favorite) {
			return new XElement("ef",
				new XElement("n", favorite.Name),
				favorite.FolderId == null ? null : new XElement("f", favorite.FolderId));
		}
	}
}
