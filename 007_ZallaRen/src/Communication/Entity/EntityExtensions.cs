using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.Communication.Entity
{
/// <summary>
/// Naming helpers for entities.
/// </summary>
public static class EntityExtensions
{
	/// <summary>
	/// Returns the entity's first alias (the "Aliases" attribute), or its primary name when it has none.
	/// </summary>
	public static string AliasOrPrimaryName(this IEntity entity)
	{
		return entity.MetaAttributes.TryGetFirstString(WellKnownAttributeNames.EntityAliases, out var alias) ? alias : entity.PrimaryName;
	}
}
}
