using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.Communication.Entity
{
/// <summary>
/// The name a series is shown and written under.
/// </summary>
public static class SeriesPreferredNameExtensions
{
	/// <summary>
	/// Returns the series' first alias (the "Aliases" attribute), else its primary name, else the name it was asked for.
	/// </summary>
	public static string PreferredName(this Series series)
	{
		return series.MetaAttributes.TryGetFirstString(WellKnownAttributeNames.EntityAliases, out var alias) ? alias : series.PrimaryName ?? series.Name;
	}

	/// <summary>
	/// Returns the name an entity was asked for (a recent expression, an alias) where it has one, else its primary name.
	/// </summary>
	public static string PreferredName(this IEntityIdentifier entity)
	{
		return entity is ZallaRen.Browse.IEntityWithOriginalName { OriginalName: { Length: > 0 } originalName } ? originalName : entity.PrimaryName;
	}
}
}
