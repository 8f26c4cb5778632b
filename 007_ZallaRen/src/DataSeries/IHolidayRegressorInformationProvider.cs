/*
 * Exposes the holiday regressor list as a task that callers await when they need it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    public interface IHolidayRegressorInformationProvider
    {
        Task<IReadOnlyCollection<HolidayRegressorInformation>> HolidayRegressors { get; }
    }
}
