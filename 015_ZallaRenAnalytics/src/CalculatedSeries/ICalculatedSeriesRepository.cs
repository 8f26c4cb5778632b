/*
 * Persists calculated series data models at an Mri path, offering save, delete, an existence check
 * and two load forms. One load creates its model through the createDataModel factory and accepts
 * an optional revision and a cache preference; the other fills a model the caller supplies.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.CalculatedSeries
{
    public interface ICalculatedSeriesRepository
    {
        Task Save(Mri path, ICalculatedSeriesDataModel calculatedSeries, CancellationToken cancellationToken);
        Task Delete(Mri path, CancellationToken cancellationToken);
        Task<ICalculatedSeriesDataModel> Load(Mri path, Revision? revision, Func<ICalculatedSeriesDataModel> createDataModel, CachePreference cachePreference, CancellationToken cancellationToken);

        Task Load(Mri path, ICalculatedSeriesDataModel dataModel,
            CancellationToken cancellationToken);

        Task<bool> Exists(Mri path, CancellationToken cancellationToken);
    }
}
