using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
    /// <summary>
    /// A decorator over an <see cref="IFunctionProviderSource" /> that records every
    /// <see cref="ParsedFunction" /> returned by <see cref="IFunctionProvider.Lookup(string,string,int)"/>,
    /// keyed by (source, name, parameterCount).
    /// <para>
    /// This solves a specific lifetime problem with Unity containers: WPF's <c>ContainerControlledLifetimeManager</c>
    /// holds its object through a strong <c>WeakReference</c>, so on MRU eviction from
    /// <c>WPFContainerControlledLifeTimeManagerEx</c> the strong ref is dropped and the next resolve rebuilds the
    /// function-provider chain from scratch. Function definitions fetched in the first container never reach the
    /// second. This decorator lives at the root of the provider chain, above the container, and keeps a static
    /// instance alive across container rebuilds so definitions are preserved.
    /// </para>
    /// <para>
    /// Only functions resolved through the source-qualified <c>Lookup</c> are cached; <c>Lookup(string,int)</c>
    /// and <c>ListAllFunctions</c> are passed through without populating this cache.
    /// </para>
    /// </summary>
    public class CollectingFunctionProviderSource : IFunctionProviderSource
    {
        private readonly IFunctionProviderSource m_providerSource;
        private readonly ConcurrentDictionary<FunctionKey, ParsedFunction> m_cache = new ConcurrentDictionary<FunctionKey, ParsedFunction>();
        public CollectingFunctionProviderSource(IFunctionProviderSource providerSource)
        {
            m_providerSource = providerSource;
        }

        /// <summary>
        /// This constructor leaves the provider source null, so the instance only serves Items;
        /// FunctionsAsync, LoadDefinitions and Reset throw InvalidOperationException on it.
        /// </summary>
        public CollectingFunctionProviderSource(IEnumerable<(FunctionKey key,ParsedFunction function)> items)
        {
            foreach(var item in items)
            {
                // Indexer assignment lets a later duplicate key overwrite an earlier one instead
                // of throwing.
                m_cache[item.key]=item.function;
            }
        }

        public async Task<IFunctionProvider> FunctionsAsync()
        {
            if(m_providerSource == null) throw new System.InvalidOperationException("Provider source is not set.");
            var inner = await m_providerSource.FunctionsAsync().ConfigureAwait(false);
            // Each returned provider shares this same dictionary, so entries fetched through any
            // provider built here land in one cache that outlives the inner provider.
            return new CollectingFunctionProvider(inner, m_cache);
        }

        public Task<IReadOnlyCollection<IFunctionDefinitionResult>> LoadDefinitions()
        {
            if(m_providerSource == null) throw new System.InvalidOperationException("Provider source is not set.");
            return m_providerSource.LoadDefinitions();
        }

        public void Reset(bool avoidCache)
        {
            // Intentionally do NOT clear m_cache. The caller wants a fresh underlying provider; the collector must continue
            // retaining functions fetched by the underlying across container rebuilds.
            if(m_providerSource == null) throw new System.InvalidOperationException("Provider source is not set.");
            m_providerSource.Reset(avoidCache);
        }

        /// <summary>
        /// Enumerating a ConcurrentDictionary gives a moment-in-time view that tolerates concurrent
        /// writes without throwing.
        /// </summary>
        public IEnumerable<(FunctionKey key,ParsedFunction function)> Items =>
            m_cache.Select(kv => (kv.Key, kv.Value));

        private sealed class CollectingFunctionProvider : IFunctionProvider
        {
            private readonly IFunctionProvider m_provider;
            private readonly ConcurrentDictionary<FunctionKey, ParsedFunction> m_cache;

            public CollectingFunctionProvider(IFunctionProvider provider, ConcurrentDictionary<FunctionKey, ParsedFunction> cache)
            {
                m_provider = provider;
                m_cache = cache;
            }

            public IReadOnlyCollection<ParsedFunction> ListAllFunctions() => m_provider.ListAllFunctions();

            /// <summary>
            /// Lookups without a source id are passed through and never cached, because the cache
            /// key needs the source.
            /// </summary>
            public ParsedFunction Lookup(string name, int parameterCount) => m_provider.Lookup(name, parameterCount);

            public ParsedFunction Lookup(string sourceId, string name, int parameterCount)
            {
                var resolved = m_provider.Lookup(sourceId, name, parameterCount);
                // A null result is not stored, so a missing function is looked up again next time
                // rather than remembered as absent.
                if(resolved != null) m_cache[new FunctionKey(sourceId, name, parameterCount)] = resolved;
                return resolved;
            }
        }
    }
}
