/*
 * View model for editing a provider's series: it exposes its view as an object, is initialised
 * with a provider and optionally a series name, and creates, deletes, or moves or copies entities.
 */
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// View Model interface for the Series Editor.
    /// </summary>
    public interface ISeriesProviderEditorViewModel
    {
        object View { get; }

        void Initialize(ISeriesProvider provider, string seriesName);

        void Initialize(ISeriesProvider provider);

        void Delete(IEnumerable<IEntityIdentifier> entitiesToDelete);

        void MoveOrCopy(IReadOnlyCollection<IEntityIdentifier> list);

        bool SupportsMoveOrCopy { get; }

        void CreateNewSeries();
    }
}
