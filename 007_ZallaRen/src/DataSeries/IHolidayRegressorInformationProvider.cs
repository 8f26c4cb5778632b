using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.DataSeries
{
    public interface IHolidayRegressorInformationProvider
    {
        Task<IReadOnlyCollection<HolidayRegressorInformation>> HolidayRegressors { get; }
    }
}
