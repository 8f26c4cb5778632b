/*
 * Abstract source of macro types: MacroTypeLoader asks each provider in turn for the type under a
 * store and name path and treats a null result as a miss.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Providers.Macro
{
    public abstract class MacroTypeProvider
    {
        protected MacroTypeProvider()
        {
        }

        public abstract Task<MacroType> TryLoadType(
            LoaderContext loaderContext,
            string store,
            IReadOnlyList<string> names,
            CachePreference cachePreference);
    }
}
