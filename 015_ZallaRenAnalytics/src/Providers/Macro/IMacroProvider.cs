/*
 * Lists macro groups and the macro definitions that apply to given entities or to meta attribute
 * collections.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.Macro
{
	public interface IMacroProvider
	{
		Task<IReadOnlyList<string>> ListGroups();

		/// <summary>
		/// Returns each definition together with the entities it matched.
		/// </summary>
		Task<IReadOnlyList<(MacroDefinition Definition, IReadOnlyList<IEntity> MatchingEntities)>> ListMacrosMatchingAll(IReadOnlyCollection<IEntity> entities);
		Task<IEnumerable<IReadOnlyList<MacroDefinition>>> ListMacros(IEnumerable<MetaAttributeCollection> metaAttributes, CancellationToken ct);
	}
}
