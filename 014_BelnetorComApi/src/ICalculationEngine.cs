/*
 * Declares the asynchronous call that turns one series request into per-series download results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace Belnetor.ComApi
{
    public interface ICalculationEngine
    {
        Task<List<DownloadResult<Series>>> RequestSeries(ISeriesRequest seriesRequest);
    }
}
