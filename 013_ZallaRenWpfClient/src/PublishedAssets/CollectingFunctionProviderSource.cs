/*
 * Wraps a function provider source so that any function found by a source-qualified lookup is also
 * recorded in a cache, which Items returns as key and function pairs. Each FunctionsAsync call
 * wraps the provider it obtains in a CollectingFunctionProvider that shares this object's single
 * dictionary, so records from all providers handed out end up together. The other members pass
 * straight through, and Reset leaves recorded entries in place.
 */
using ZallaRen.AnalyticsProperties.ContainerUtilities;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.WpfClient.PublishedAssets
{
	public class CollectingFunctionProviderSource : IFunctionProviderSource, IFunctionDefinitionSource
	{
		private class CollectingFunctionProvider : IFunctionProvider
		{
			private readonly IFunctionProvider m_provider;
			private readonly ConcurrentDictionary<FunctionKey, ParsedFunction> m_cache;

			public CollectingFunctionProvider(IFunctionProvider provider, ConcurrentDictionary<FunctionKey, ParsedFunction> cache)
			{
				m_provider = provider;
				m_cache = cache;
			}

			public IReadOnlyCollection<ParsedFunction> ListAllFunctions()
			{
				return m_provider.ListAllFunctions();
			}

			/// <summary>
			/// Lookups without a source id are not recorded.
			/// </summary>
			public ParsedFunction Lookup(string name, int parameterCount) => m_provider.Lookup(name, parameterCount);

			public ParsedFunction Lookup(string sourceId, string name, int parameterCount)
			{
				var found = m_provider.Lookup(sourceId, name, parameterCount);
				// Only non-null results are stored, and a later hit for the same key overwrites
				// the earlier one.
				if (found != null)
					m_cache[new FunctionKey(sourceId, name, parameterCount)] = found;

				return found;
			}
		}

		private readonly IFunctionProviderSource m_providerSource;
		private readonly ConcurrentDictionary<FunctionKey, ParsedFunction> m_cache;

		public CollectingFunctionProviderSource(IFunctionProviderSource providerSource)
		{
			m_providerSource = providerSource;
			m_cache = new ConcurrentDictionary<FunctionKey, ParsedFunction>();
		}

		public async Task<IFunctionProvider> FunctionsAsync() => new CollectingFunctionProvider(await m_providerSource.FunctionsAsync().ConfigureAwait(false), m_cache);
		public Task<IReadOnlyCollection<IFunctionDefinitionResult>> LoadDefinitions() => m_providerSource.LoadDefinitions();
		public void Reset(bool avoidCache) => m_providerSource.Reset(avoidCache);

		/// <summary>
		/// Enumeration may reflect lookups running at the same time.
		/// </summary>
		public IEnumerable<(FunctionKey, ParsedFunction)> Items => m_cache.Select(kv => (kv.Key, kv.Value));
	}
}
