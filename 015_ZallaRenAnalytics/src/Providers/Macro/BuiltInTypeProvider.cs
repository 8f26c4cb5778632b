/*
 * Maps six fixed one-part names in the "System" store to the shared built-in macro types. Any
 * other store, name or name count gives a completed task with null. Since no I/O happens, each
 * result is wrapped with Task.FromResult rather than awaited.
 */
using ZallaRen.Communication;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.Macro;

public sealed class BuiltInTypeProvider : MacroTypeProvider
{
    public override Task<MacroType?> TryLoadType(
        LoaderContext loaderContext,
        string store,
        IReadOnlyList<string> names,
        CachePreference cachePreference)
    {
        // Check if types is in the right store
        if (store == "System" && names.Count == 1)
        {
            // Matching is exact and case-sensitive, so "string" or "Int32" fall through to null.
            switch (names[0])
            {
                case "String":
                    return Task.FromResult<MacroType?>(MacroType.String);

                case "Integer":
                    return Task.FromResult<MacroType?>(MacroType.Integer);

                case "Double":
                    return Task.FromResult<MacroType?>(MacroType.Double);

                case "Boolean":
                    return Task.FromResult<MacroType?>(MacroType.Boolean);

                case "Date":
                    return Task.FromResult<MacroType?>(MacroType.Date);

                case "DateTime":
                    return Task.FromResult<MacroType?>(MacroType.DateTime);
            }
        }

        return Task.FromResult<MacroType?>(null);
    }
}
