/*
 * Checks whether the data embedded in an Excel OLE object refers to discontinued series that are
 * not suppressed. It loads the embedded data, picks a detector registered under the data's XML
 * root name, and awaits that detector's count. It then writes the yes/no result back to the
 * embedded data store on the foreground thread. Any failure is sent to the error sink together
 * with the object's name and sheet, when those can still be read.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.EmbeddedDataStore;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.Utilities.Async;

namespace Belnetor.Excel.Utilities
{
  public sealed class DataStoreDefinitionDiscontinuedEvaluator
  {
    /// <summary>
    /// Supplies default output settings and empty attribute lists so that the embedded data can be
    /// loaded without real user output settings.
    /// </summary>
    private class NullOutputFormatSettings : IOutputSettings, ZallaRen.WpfClient.Modules.AdditionalMetadataSelector.IAdditionalMetadataSettings
    {
      ExcelPeriodDateType IOutputSettings.PeriodDateType { get; set; }

      ExcelOutputOrder IOutputSettings.OutputOrder { get; set; }

      ExcelOutputOrientation IOutputSettings.OutputOrientation { get; set; }

      ExcelMissingValueOutput IOutputSettings.MissingValueOutput { get; set; }

      bool IOutputSettings.PreferNewSheet { get; set; }

      bool IOutputSettings.TitleAsLink { get; set; }

      System.Collections.Generic.IList<string> ZallaRen.WpfClient.Modules.AdditionalMetadataSelector.IAdditionalMetadataSettings.AdditionalAttributes => new System.Collections.Generic.List<string>();

      System.Collections.Generic.IList<string> ZallaRen.WpfClient.Modules.AdditionalMetadataSelector.IAdditionalMetadataSettings.DefaultIncludedAttributes => new System.Collections.Generic.List<string>();
    }

    private readonly ISeriesCatalog m_seriesCatalog;
    private readonly IErrorSink m_errorSink;
    private readonly IClock m_clock;
    private readonly IResolver m_resolver;
    private readonly IForeground m_foreground;

    public DataStoreDefinitionDiscontinuedEvaluator(ISeriesCatalog seriesCatalog, IErrorSink errorSink, IClock clock, IResolver resolver, IForeground foreground)
    {
      m_seriesCatalog = seriesCatalog;
      m_errorSink = errorSink;
      m_clock = clock;
      m_resolver = resolver;
      m_foreground = foreground;
    }

    public async Task<bool> Evaluate(IOleObjectFacade oleObject, ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore.IEmbeddedDataStore embeddedDataStore, CancellationToken cancellationToken)
    {
      TaskUtilities.VerifyAccess();
      bool hasAnyDiscontinued = false;

      try
      {
        var embeddedData = EntityDataStore.LoadEmbeddedData(oleObject, new NullOutputFormatSettings(), m_clock);
        if (embeddedData == null)
        {
          return false;
        }

        // When no detector is registered for this root name, the method returns false and the
        // store's flag is left unchanged.
        if (m_resolver.TryResolve<IEmbeddedDataDiscontinuedDetector>(embeddedData.XmlRootName, out var discontinuedDetector))
        {
          int count = await discontinuedDetector.DectectUnsuppressedDiscontinuedSeries(embeddedData, cancellationToken).ConfigureAwait(true);
          hasAnyDiscontinued = count > 0;

          // The flag on the embedded data store is set through the foreground invoker, not from
          // the awaiting code directly.
          m_foreground.Invoke(() => 
          {
            embeddedDataStore.ContainsDiscontinued = hasAnyDiscontinued;
          });
        }
      }
      catch (Exception e)
      {
        // If the failure happens after the count was taken, the computed result is still returned.
        string errorLocation = SafeGetErrorLocation(oleObject);
        m_errorSink.ReportError(e, "Unable to check for discontinued series" + errorLocation);
      }

      return hasAnyDiscontinued;
    }

    private string SafeGetErrorLocation(IOleObjectFacade oleObject)
    {
      try
      {
        // A missing parent gives an empty sheet name; if reading the object itself fails, that is
        // reported separately and the suffix is left off, so the main error is still reported.
        return " in for object: " + oleObject.Name + " in sheet: " + oleObject.Parent?.Name;
      }
      catch (Exception e)
      {
        m_errorSink.ReportError(e, "Unable to access OLE object.");
        return string.Empty;
      }
    }
  }
}
