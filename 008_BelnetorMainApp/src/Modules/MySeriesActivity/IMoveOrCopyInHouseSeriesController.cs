using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace Belnetor.MainApp.Modules.MySeriesActivity
{
    /// <summary>
    /// Asks where the in-house series go and whether they are copied or moved, then has the
    /// central database do it.
    /// </summary>
    public interface IMoveOrCopyInHouseSeriesController
    {
        void MoveOrCopy(IReadOnlyCollection<IEntityIdentifier> entities, ISeriesProvider provider);
    }
}
