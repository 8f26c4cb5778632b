/*
 * Downloads, asynchronously and with cancellation, a read-only collection of holiday regressor
 * information.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    public interface IHolidayRegressorInformationDownloader
    {
        Task<IReadOnlyCollection<HolidayRegressorInformation>> DownloadHolidayRegressors(CancellationToken cancellationToken);
    }
}
