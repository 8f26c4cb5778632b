/*
 * Front for calculated series: loads series and entities by identifier, builds a storage path from
 * a series name, deletes series, and saves or loads a data model at a path. Loads and deletes
 * return sequences of tasks rather than a single task, so results can be awaited separately;
 * loaded items come wrapped in DownloadResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.CalculatedSeries
{
    public interface ICalculatedSeriesController
    {
        IEnumerable<Task<DownloadResult<Series>>> LoadSeries(IReadOnlyCollection<ItemIdentifier> names,
            CalculationContext calculationContext, CancellationToken cancellationToken);

        IEnumerable<Task<DownloadResult<IEntity>>> LoadEntities(IReadOnlyCollection<ItemIdentifier> names,
            CalculationContext calculationContext, CancellationToken cancellationToken);

        Task<Mri> ConstructPath(string seriesName);
        IEnumerable<Task> DeleteSeries(IEnumerable<string> names, CancellationToken cancellationToken);
        Task Save(Mri path, ICalculatedSeriesDataModel dataModel, CancellationToken cancellationToken);
        Task Load(Mri path, ICalculatedSeriesDataModel dataModel, CancellationToken cancellationToken);
        /// <summary>
        /// Load writes into the model passed to it and returns none, so a model from this method
        /// can be handed to Load.
        /// </summary>
        ICalculatedSeriesDataModel CreateNewCalculatedSeriesDataModel();
    }
}
