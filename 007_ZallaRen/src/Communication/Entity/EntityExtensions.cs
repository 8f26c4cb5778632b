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

	/// <summary>
	/// The entity's aliases (the "Aliases" attribute) followed by its primary name.
	/// </summary>
	public static IEnumerable<string> AliasesAndPrimaryName(this IEntity entity)
	{
		var aliases = entity.MetaAttributes.TryGetValues(WellKnownAttributeNames.EntityAliases, out var values) ? values.OfType<string>() : Enumerable.Empty<string>();
		return aliases.Append(entity.PrimaryName);
	}
}
}
