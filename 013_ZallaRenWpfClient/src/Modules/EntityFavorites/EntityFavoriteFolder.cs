using System;
using System.Xml.Linq;
using ZallaRen.WpfClient.Utilities;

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
	public class EntityFavoriteFolderTypeConverter : XmlElementTypeConverter<EntityFavoriteFolder> {
		protected override EntityFavoriteFolder Read(XElement element) {
			return new EntityFavoriteFolder((string)element.Element("i"), (string)element.Element("n"), (string)element.Element("p"));
		}

		protected override XElement Write(EntityFavoriteFolder folder) {
			return new XElement("eff",
				new XElement("i", folder.Id),
				new XElement("n", folder.Name),
				folder.ParentId == null ? null : new XElement("p", folder.ParentId));
		}
	}
}
