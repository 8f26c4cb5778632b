/*
 * Wraps another calculated-series repository and remembers each model it loads, keyed by path.
 * Only the `Load` overload with a `createDataModel` factory is forwarded to the wrapped
 * repository. Its result is stored in `Cache` before being returned. Every other member throws
 * `NotSupportedException`, so this wrapper can only be used for reading through that overload.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

#endregion Using Directives


namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
    #region Class CollectingCalculatedSeriesRepository

    /// <summary>
    /// A simple collector of calculated series
    /// </summary>
    public class CollectingCalculatedSeriesRepository : ICalculatedSeriesRepository
    {
        ICalculatedSeriesRepository _actual;
        /// <summary>
        /// Holds the last model loaded for each path; nothing is ever removed.
        /// </summary>
        readonly Dictionary<Mri, ICalculatedSeriesDataModel> m_cache;

        public CollectingCalculatedSeriesRepository(ICalculatedSeriesRepository actual)
        {
            this._actual = actual;
            this.m_cache = new Dictionary<Mri, ICalculatedSeriesDataModel>();
        }



        #region Implementation of ICalculatedSeriesRepository


        public Task Delete(Mri path, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        public Task<bool> Exists(Mri path, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        public async Task<ICalculatedSeriesDataModel> Load(Mri path, Revision? revision, Func<ICalculatedSeriesDataModel> createDataModel, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var result = await this._actual.Load(path, revision, createDataModel, cachePreference, cancellationToken).ConfigureAwait(false);

            // The indexer overwrites any earlier entry, so loading the same path twice keeps only
            // the newer model. The assignment expression's value is the model just returned by the
            // wrapped repository.
            return this.m_cache[path] = result;
        }

        public Task Load(Mri path, ICalculatedSeriesDataModel dataModel, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        public Task Save(Mri path, ICalculatedSeriesDataModel calculatedSeries, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Hands out the live dictionary itself, so callers see later loads and can change its
        /// contents.
        /// </summary>
        public Dictionary<Mri, ICalculatedSeriesDataModel> Cache => this.m_cache;
        
        #endregion Implementation of ICalculatedSeriesRepository
    }
    #endregion Class CollectingCalculatedSeriesRepository
}
