/*
 * Loads a macro type asynchronously, by store and names, under a loader context and a cache
 * preference.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Providers.Macro
{
	public interface IMacroTypeLoader
	{
		Task<MacroType> TryLoadType(LoaderContext context, string store, IReadOnlyList<string> names, CachePreference cachePreference);

		/// <summary>
		/// This overload adds a list of nested names to the lookup.
		/// </summary>
		Task<MacroType> TryLoadType(LoaderContext context, string store, IReadOnlyList<string> names, IReadOnlyList<string> nestedNames, CachePreference cachePreference);
	}
}
