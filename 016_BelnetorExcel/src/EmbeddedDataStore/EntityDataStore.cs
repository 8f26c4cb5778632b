/*
 * Creates, updates and saves Excel embedded data store objects whose Data string holds one XML
 * definition. Creating places a new OLE object and then runs the update path. Updating parses the
 * stored XML when no definition is given, records names for a freshly copied object and writes the
 * definition back, then queues the definition's calculation task in Tasks. Static helpers turn the
 * stored XML into the matching definition type by root element name, or test the type from the
 * opening tag text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Belnetor.Excel.EmbeddedDataStore.Overview;
using Belnetor.Excel.EmbeddedDataStore.Reports;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.EmbeddedDataStore.Document;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;

namespace Belnetor.Excel.EmbeddedDataStore
{
  public sealed partial class EntityDataStore : IEntityDataStore
  {
    private readonly IResolver m_resolver;
    private readonly ILogger m_logger;
    private readonly IUsageCounter m_usageCounter;
    private readonly IClock m_clock;
    private readonly IOutputSettings m_outputSettings;
    private readonly IExcelApplicationSource m_excel;

    public EntityDataStore(

      IExcelApplicationSource excel,
      ILogger logger,
      IResolver resolver,
      IOutputSettings outputSettings,
      IForeground foreground)
    {
      m_outputSettings = outputSettings;
      m_excel = excel;
      m_logger = logger;
      m_resolver = resolver;
      // Collects the calculation tasks queued by UpdateDataStore.
      Tasks = new CalculationTaskCollection(foreground);
      // The clock resolved here is handed to series definitions when the stored XML is loaded.
      m_usageCounter = resolver.Resolve<IUsageCounter>();
      m_clock = m_resolver.Resolve<IClock>();
    }

    public CalculationTaskCollection Tasks { get; }

    /// <summary>
    /// Writes the definition into the object without queuing a task; a just-copied store gets its
    /// output pinned to the object's cell, but the flag itself is left set.
    /// </summary>
    void IEntityDataStore.SimpleSave(IOleObjectFacade oleObject, IEmbeddedData dataStoreDefinition)
    {
      ArgumentNullExceptionEx.ThrowIfNull(oleObject, "oleObject");
      ArgumentNullExceptionEx.ThrowIfNull(dataStoreDefinition, "dataStoreDefinition");
      var dataStore = oleObject.DataStore;
      StoreInformation(oleObject, dataStoreDefinition, dataStore != null && dataStore.JustCopied);
    }

    /// <summary>
    /// Places a new embedded data store object, at the active cell or on a new sheet when the
    /// definition asks for a new target, and stores the definition in it.
    /// </summary>
    public IOleObjectFacade CreateDataStore(IEmbeddedData dataStoreDefinition, IExcelWindowFacade window)
    {
      ArgumentNullExceptionEx.ThrowIfNull(dataStoreDefinition, "dataStoreDefinition");
      // NewTarget decides where the object is placed; the new object then goes through
      // UpdateDataStore, so a task is queued for it like any existing one.
      IOleObjectFacade oleObject = new OleObjectFacade(m_excel.CreateOleDataStore(m_logger, window, dataStoreDefinition.NewTarget));
      UpdateDataStore(oleObject, dataStoreDefinition);
      return oleObject;
    }

    /// <summary>
    /// A null definition means refreshing from what the object already stores: the XML is parsed
    /// and the usage counter records an update.
    /// </summary>
    public void UpdateDataStore(
      IOleObjectFacade oleObject,
      IEmbeddedData dataStoreDefinition,
      bool resetDiscontinuedState = true)
    {
      ArgumentNullExceptionEx.ThrowIfNull(oleObject, "oleObject");
      var dataStore = oleObject.DataStore;
      if (dataStore == null)
        return;
      if (dataStore.ContainsDiscontinued && resetDiscontinuedState)
        m_resolver.Resolve<IForeground>().Invoke(() => dataStore.ContainsDiscontinued = false);
      if (dataStoreDefinition == null)
      {
        try
        {
          dataStoreDefinition = LoadEmbeddedData(oleObject, m_outputSettings, m_clock);
        }
        catch (Exception ex)
        {
          if (m_logger.IsDebugEnabled)
            m_logger.LogDebug(ex, "Failed to deserialize DataStoreDefinition.");
          // Parse failures are logged only at debug level and rethrown unchanged.
          throw;
        }
        UpdateCounter(dataStoreDefinition, true);
      }
      // Names are filled in and the definition rewritten only when either name is empty; the flag
      // is cleared afterwards so later updates skip this block.
      if (dataStore.JustCopied)
      {
        dataStoreDefinition.IsCreate = dataStore.JustCopied;
        if (string.IsNullOrEmpty(dataStoreDefinition.DataStoreSheetName) ||
            string.IsNullOrEmpty(dataStoreDefinition.DataStoreName))
        {
          dataStoreDefinition.DataStoreSheetName = oleObject.Parent.Name;
          dataStoreDefinition.DataStoreName = oleObject.Name;
          StoreInformation(oleObject, dataStoreDefinition, dataStore.JustCopied);
        }
        dataStore.JustCopied = false;
      }
      // The definition must implement ICalculationTaskProvider or the cast throws; a null task
      // adds nothing.
      var task = ((ICalculationTaskProvider)dataStoreDefinition).CreateTask(oleObject, m_resolver);
      if (task != null)
        Tasks.Add(task);
    }

    /// <summary>
    /// Serializes the definition under one root element named by XmlRootName, without formatting,
    /// replacing Data. For a copied output definition, automatic positioning is turned off and the
    /// fixed row and column are set to the object's start cell, so output follows the copy.
    /// </summary>
    private static void StoreInformation(
      IOleObjectFacade oleObject,
      IEmbeddedData embeddedData,
      bool justCopied)
    {
      var element = new XDocument();
      if (justCopied && embeddedData is IOutputDefinition targetDef)
      {
        targetDef.FixedColumnIndex = oleObject.StartColumn;
        targetDef.FixedRowIndex = oleObject.StartRow;
        targetDef.UseAutomaticPositioning = false;
      }
      element.Add(new XElement(embeddedData.XmlRootName));
      embeddedData.SaveToXml(element.Root);
      oleObject.DataStore.Data = element.ToString(SaveOptions.DisableFormatting);
    }

    private void UpdateCounter(IEmbeddedData data, bool update)
    {
      // An updated Report definition, for example, increments Excel.Report.Update; unmatched types
      // go to Excel.Unknown.
      var str = update ? ".Update" : ".Add";
      switch (data.DataStoreType)
      {
        case "Overview":
          m_usageCounter.Increment("Excel.Overview" + str);
          break;
        case "Report":
          m_usageCounter.Increment("Excel.Report" + str);
          break;
        case "Processed":
          m_usageCounter.Increment("Excel.TimeSeries.Processed" + str);
          break;
        case "Raw":
          m_usageCounter.Increment("Excel.TimeSeries.Raw" + str);
          break;
        case "Document":
          m_usageCounter.Increment("Excel.Document" + str);
          break;
        default:
          m_usageCounter.Increment("Excel.Unknown" + str);
          break;
      }
    }

    /// <summary>
    /// Chooses the definition class from the root's local name, accepting two names each for
    /// overview and document stores. Reports load inline and return early so the first report can
    /// be linked to the OLE object; an unknown name throws XmlException.
    /// </summary>
    public static IEmbeddedData LoadEmbeddedData(
      IOleObjectFacade oleObject,
      IOutputSettings outputSettings,
      IClock clock)
    {
      var xdocument = LoadObjectXml(oleObject.DataStore);
      if (xdocument.Root == null)
        throw new XmlException("Root element is missing.");
      IEmbeddedData embeddedData;
      var localName = xdocument.Root.Name.LocalName;
      switch (localName)
      {
        case "OverviewDataStoreDefinition":
        case "OverviewDataStore":
          embeddedData = new OverviewDataStoreDefinition(outputSettings);
          break;
        case "ReportsStoreDefinition":
          var reportsStoreDefinition = new ReportsStoreDefinition();
          reportsStoreDefinition.LoadFromXml(xdocument.Root);
          if (reportsStoreDefinition.CurrentReports.Count > 0)
            reportsStoreDefinition.CurrentReports[0].OleObject = oleObject;
          return reportsStoreDefinition;
        case "DataStoreDefinition":
          embeddedData = new SeriesDataStoreDefinition(outputSettings, clock);
          break;
        case "LinkedDocumentDataStoreDefinition":
        case "DocumentDataStoreDefinition":
          // Output defaults from the settings are set before LoadFromXml runs.
          embeddedData = new DocumentDataStore
          {
            OutputOrder = outputSettings.OutputOrder,
            OutputOrientation = outputSettings.OutputOrientation,
            ExcelMissingValueOutput = outputSettings.MissingValueOutput,
            PeriodDateType = outputSettings.PeriodDateType,
            TitlesAsLink = outputSettings.TitleAsLink
          };
          break;
        default:
          throw new XmlException(string.Format(CultureInfo.InvariantCulture, "Unknown type of data set '{0}'. This document might have been created with a later version of Quanovel.", (object)localName));
      }
      embeddedData.LoadFromXml(xdocument.Root);
      return embeddedData;
    }

    /// <summary>
    /// Malformed XML surfaces as the exception thrown by XDocument.Load.
    /// </summary>
    public static XDocument LoadObjectXml(IEmbeddedDataStore embeddedDataStore)
    {
      XDocument xdocument;
      using (var stringReader = new StringReader(embeddedDataStore.Data))
        xdocument = XDocument.Load(stringReader);
      return xdocument;
    }

    /// <summary>
    /// These checks match the raw start of Data ordinally, without parsing, so a leading
    /// declaration or whitespace makes them false. The overview prefix has no closing bracket, so
    /// it covers both overview root names; the others require the bare tag.
    /// </summary>
    public static bool IsEmbeddedDataStoreReport(IEmbeddedDataStore embeddedDataStore)
    {
      return embeddedDataStore.Data.StartsWith("<ReportsStoreDefinition>", StringComparison.Ordinal);
    }

    public static bool IsEmbeddedDataStoreOverview(IEmbeddedDataStore embeddedDataStore)
    {
      return embeddedDataStore.Data.StartsWith("<OverviewDataStore", StringComparison.Ordinal);
    }

    public static bool IsEmbeddedDataStoreDocument(IEmbeddedDataStore embeddedDataStore)
    {
      return embeddedDataStore.Data.StartsWith(
               string.Format(CultureInfo.InvariantCulture, "<{0}>", "DocumentDataStoreDefinition"),
               StringComparison.Ordinal) ||
             embeddedDataStore.Data.StartsWith(
               string.Format(CultureInfo.InvariantCulture, "<{0}>",
                 "LinkedDocumentDataStoreDefinition"), StringComparison.Ordinal);
    }

    public static bool IsEmbeddedDataStoreTimeSeries(IEmbeddedDataStore embeddedDataStore)
    {
      return embeddedDataStore.Data.StartsWith(
        string.Format(CultureInfo.InvariantCulture, "<{0}>", "DataStoreDefinition"),
        StringComparison.Ordinal);
    }
  }
}
