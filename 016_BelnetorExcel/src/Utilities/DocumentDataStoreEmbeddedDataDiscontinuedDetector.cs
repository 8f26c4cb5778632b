/*
 * Counts discontinued, unsuppressed series in a document data store. It takes the document XML
 * from the store itself, or from the source document when the store is linked. It then builds a
 * data model, runs its announce step, and adds up, result by result, the discontinued series that
 * are not on that result's suppressed list. Cancellation is checked after each awaited step.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.EmbeddedDataStore.Document;
using Belnetor.Excel.Modules.Document;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.Utilities.Async;

namespace Belnetor.Excel.Utilities
{
  public sealed class DocumentDataStoreEmbeddedDataDiscontinuedDetector : IEmbeddedDataDiscontinuedDetector
  {
    private readonly IManuscriptDataLoader m_dataLoader;

    public DocumentDataStoreEmbeddedDataDiscontinuedDetector(IManuscriptDataLoader dataLoader)
    {
      m_dataLoader = dataLoader;
    }

    public async Task<int> DectectUnsuppressedDiscontinuedSeries(IEmbeddedData embeddedData, CancellationToken cancellationToken)
    {
      TaskUtilities.VerifyAccess();

      // Only document data stores are accepted; any other embedded data makes this cast throw.
      var documentDef = (DocumentDataStore)embeddedData;

      var documentXml = documentDef.DocumentXml;
      if (documentDef.IsLinked)
      {
        documentXml = await m_dataLoader.LoadDocumentXml(documentDef.SourceDocumentMri).ConfigureAwait(true);
      }
      cancellationToken.ThrowIfCancellationRequested();

      ManuscriptDataModel dataModel = await m_dataLoader.LoadFromXml(documentXml).ConfigureAwait(true);
      cancellationToken.ThrowIfCancellationRequested();

      // The announce snapshot holds the calculation results whose discontinued and suppressed
      // series are compared below.
      var announceResult = await dataModel.AnnounceAsync(null, cancellationToken).ConfigureAwait(true);
      cancellationToken.ThrowIfCancellationRequested();

      var unsuppressedDiscontinuedCount = DetectDiscontinuedFromAnnounceSnapshot(announceResult);

      return unsuppressedDiscontinuedCount;
    }

    /// <summary>
    /// Every result that has any discontinued series is counted. With results of 2 and then 5
    /// unsuppressed discontinued series, 7 are returned.
    /// </summary>
    private int DetectDiscontinuedFromAnnounceSnapshot(ZallaRen.Analytics.Analyses.CalculationResultSnapshot snapshot)
    {
      int unsuppressedDiscontinuedCount = 0;
      foreach (var item in snapshot.Results)
      {
        if (item.Value.DiscontinuedSeries.Count > 0)
        {
          unsuppressedDiscontinuedCount += DetectDiscontinuedFromCalculationResult(item.Value);
        }
      }

      return unsuppressedDiscontinuedCount;
    }

    private int DetectDiscontinuedFromCalculationResult(ZallaRen.Analytics.Analyses.FullReadOnlyCalculationResult calculationResult)
    {
      int unsupressedDiscontinuedCount = 0;

      // Discontinued entries match suppressed ones by their first item. With discontinued A, B and
      // C and suppressed B, the result is 2; a repeated unsuppressed entry is counted each time it
      // appears.
      var discontinuedSuppressedSeriesSet = new System.Collections.Generic.HashSet<string>(calculationResult.SuppressedDiscontinuedSeries);
      foreach (var discontinuedSeriesEntry in calculationResult.DiscontinuedSeries)
      {
        if (!discontinuedSuppressedSeriesSet.Contains(discontinuedSeriesEntry.Item1))
        {
          unsupressedDiscontinuedCount += 1;
        }
      }

      return unsupressedDiscontinuedCount;
    }
  }
}
