/*
 * Editor actions on a given provider: create a new series, or delete a set of entities by
 * identifier.
 */
using ZallaRen.Common.Entities;
using System.Collections.Generic;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Controller for ISeriesProviderEditorViewModel
    /// </summary>
    public interface ISeriesProviderEditorController
    {
        void CreateNewSeries(ISeriesProvider provider);

        void Delete(ISeriesProvider provider, IEnumerable<IEntityIdentifier> entities);
    }
}
