/*
 * Wraps another calculated-series repository so that each Load by path is passed through to it and
 * the loaded model is recorded in a dictionary keyed by path, which callers read afterwards
 * through Cache. Only the Load overload that takes a revision and a model factory is supported;
 * every other operation throws NotSupportedException.
 */
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Unity;

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
    public class CollectingCalculatedSeriesRepository : ICalculatedSeriesRepository
    {
        private readonly ICalculatedSeriesRepository m_actual;
        private readonly Dictionary<Mri, ICalculatedSeriesDataModel> m_cache;

        public CollectingCalculatedSeriesRepository(ICalculatedSeriesRepository actual)
        {
            m_actual = actual;
            m_cache = new Dictionary<Mri, ICalculatedSeriesDataModel>();
        }

        public Task Delete(Mri path, CancellationToken cancellationToken)
        {
            throw new System.NotSupportedException();
        }

        public Task<bool> Exists(Mri path, CancellationToken cancellationToken)
        {
            throw new System.NotSupportedException();
        }

        public async Task<ICalculatedSeriesDataModel> Load(Mri path, Revision? revision, System.Func<ICalculatedSeriesDataModel> createDataModel, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var value = await m_actual.Load(path, revision, createDataModel, cachePreference, cancellationToken).ConfigureAwait(false);
            // The indexer assignment overwrites any earlier entry for the same path, so the cache
            // keeps the most recently loaded model; if the inner load throws or is cancelled,
            // nothing is stored.
            return m_cache[path] = value;
        }

        public Task Load(Mri path, ICalculatedSeriesDataModel dataModel, CancellationToken cancellationToken)
        {
            throw new System.NotSupportedException();
        }

        public Task Save(Mri path, ICalculatedSeriesDataModel calculatedSeries, CancellationToken cancellationToken)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns the live dictionary itself, so later loads keep adding to the instance a caller
        /// already holds.
        /// </summary>
        public Dictionary<Mri, ICalculatedSeriesDataModel> Cache
        {
            get
            {
                return m_cache;
            }
        }
    }
}
