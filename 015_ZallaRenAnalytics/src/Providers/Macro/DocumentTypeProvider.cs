/*
 * Maps a small fixed set of names in the "System" store to macro types backed by .NET classes,
 * each taken from the resolver as a DotNetClassType<T>. Any other store, name or name count gives
 * null. The lookup is synchronous and is wrapped in a completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Document;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Providers.Macro
{
    public class DocumentTypeProvider: MacroTypeProvider
    {
        /// <summary>
        /// Supplies the DotNetClassType&lt;T&gt; instances, which are registered as singletons, so
        /// repeated lookups of one name return the same object.
        /// </summary>
        private readonly IResolver m_resolver;

        public DocumentTypeProvider(IResolver resolver)
        {
            m_resolver = resolver;
        }

        public override Task<MacroType> TryLoadType(LoaderContext loaderContext, string store, IReadOnlyList<string> names, CachePreference cachePreference)
        {
            // TryLoadType is not async, so an exception from Resolve is thrown directly from the
            // call instead of as a faulted task.
            return Task.FromResult(TryLoadTypeCore(store, names));
        }

        private MacroType TryLoadTypeCore(string store, IReadOnlyList<string> names)
        {
            // The comparison is ordinal and case-sensitive, so "system" returns null.
            if (store != "System")
                return null;
            // The number of name parts selects the branch; zero or more than two parts fall
            // through to null.
            switch (names.Count)
            {
                case 1:
                    switch (names[0])
                    {
                        case "Document": 
                            return m_resolver.Resolve<DotNetClassType<DocumentBuilder>>();
                        case "PointInTime": 
                            return m_resolver.Resolve<DotNetClassType<MacroPointInTime>>();
                    }
                    break;

                case 2:
                    // Two-part names are only recognised under "Analyses":
                    // ["Analyses","Arithmetic"] yields the ArithmeticAnalysis type, while
                    // ["Analyses","Other"] breaks out and returns null.
                    if (names[0] == "Analyses")
                    {
                        switch (names[1])
                        {
                            case "Channel":
                                return m_resolver.Resolve<DotNetClassType<IOutputChannel>>();
                            case "SeasonalAdjustmentX13": 
                                return m_resolver.Resolve<DotNetClassType<SeasonalAdjustmentX13Analysis>>();
                            case "Arithmetic": 
                                return m_resolver.Resolve<DotNetClassType<ArithmeticAnalysis>>();
                            case "FrequencyConversion": 
                                return m_resolver.Resolve<DotNetClassType<FrequencyConversionAnalysis>>();
                            case "SeasonalAdjustmentMA": 
                                return m_resolver.Resolve<DotNetClassType<SeasonalAdjustmentAnalysis>>();
                        }
                    }
                    break;
            }
            return null;
        }
    }
}
