/*
 * Counts the entities of a series data store that are discontinued and not suppressed. It collects
 * the primary names of all unsuppressed entities and loads them from the series catalog. Each
 * series that failed to load is reported as a warning and skipped. A series counts when its
 * metadata marks it as discontinued.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Modules.Document.ViewModel;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.Utilities.Async;

namespace Belnetor.Excel.Utilities
{
  public sealed class SeriesDataStoreEmbeddedDataDiscontinuedDetector : IEmbeddedDataDiscontinuedDetector
  {
    private readonly ISeriesCatalog m_seriesCatalog;
    private readonly IErrorSink m_errorSink;

    public SeriesDataStoreEmbeddedDataDiscontinuedDetector(ISeriesCatalog seriesCatalog, IErrorSink errorSink)
    {
      m_seriesCatalog = seriesCatalog;
      m_errorSink = errorSink;
    }

    public async Task<int> DectectUnsuppressedDiscontinuedSeries(IEmbeddedData embeddedData, CancellationToken cancellationToken)
    {
      TaskUtilities.VerifyAccess();

      var dataStoreDef = (SeriesDataStoreDefinition)embeddedData;

      // Despite the list's name, it holds every unsuppressed entity; which of them are
      // discontinued is decided after loading.
      var discontinuedEntityUris = new List<string>();
      foreach (SeriesCalculationSetting entry in dataStoreDef.Entities)
      {
        if (!dataStoreDef.SuppressedDiscontinuedSeries.Contains(entry.PrimaryName))
        {
          discontinuedEntityUris.Add(entry.PrimaryName);
        }
      }

      int count = 0;
      var tasks = m_seriesCatalog.LoadSeriesAsync(discontinuedEntityUris, null, cancellationToken);
      // Waiting for all loads first means reading each task's Result below does not block; a
      // faulted load makes this await throw.
      await Task.WhenAll(tasks).ConfigureAwait(true);
      foreach(var task in tasks)
      {
        var resultSeries = task.Result;
        var series = resultSeries.Data;
        if (series == null)
        {
          m_errorSink.ReportWarning(resultSeries.DownloadError);
          continue;
        }

        // With three entities, one of them suppressed, the two others are loaded; if one of those
        // is flagged as discontinued, the count is 1.
        if (ChannelViewModel.IsEntityDiscontinued(series.MetaAttributes))
        {
          count += 1;
        }
      }

      return count;
    }
  }
}
