/*
 * Turns a series data store definition into a document data store definition with the same output
 * settings and an analysis document. Convert copies the settings and meta inclusions;
 * PortChannelCalculations then builds a series-list analysis with one channel per non-blank
 * series, adds rate-of-change and arithmetic analyses only when the source uses them, and chains
 * them after the series list. The last analysis in the chain becomes the target's analysis id and
 * the model's primary analysis, and the model's XML is stored in the target.
 */
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.EmbeddedDataStore.Document;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Arithmetic;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using System;
using System.Linq;
using AnalysisDataCapabilities = ZallaRen.AnalyticsProperties.AnalysisDataCapabilities;

namespace Belnetor.Excel.EmbeddedDataStore
{
  public sealed class SeriesDataToDocumentDataStoreTransformer
  {
    private readonly IResolver m_resolver;
    private readonly ILogger m_logger;
    private readonly IConverter m_converter;

    public SeriesDataToDocumentDataStoreTransformer(ILogger logger, IResolver resolver, IConverter converter)
    {
      m_converter = converter;
      m_logger = logger;
      m_resolver = resolver;
    }

    /// <summary>
    /// OutputSeriesType is always time series and the document name is fixed; the other settings
    /// are copied one to one.
    /// </summary>
    public IDocumentDataStoreDefinition Convert(IDataStoreDefinition dataStore)
    {
      ArgumentNullExceptionEx.ThrowIfNull(dataStore, "dataStore");
      if (m_logger.IsDebugEnabled)
        m_logger.LogDebug("Converting data store to document data store.");
      var target = new DocumentDataStore()
      {
        ExcelMissingValueOutput = dataStore.ExcelMissingValueOutput,
        EndDate = dataStore.EndDate,
        StartDate = dataStore.StartDate,
        FixedColumnIndex = dataStore.FixedColumnIndex,
        FixedRowIndex = dataStore.FixedRowIndex,
        UseAutomaticPositioning = dataStore.UseAutomaticPositioning,
        IsCreate = dataStore.IsCreate,
        NewTarget = dataStore.NewTarget,
        OutputOrientation = dataStore.OutputOrientation,
        OutputOrder = dataStore.OutputOrder,
        OutputSeriesType = AnalysisDataCapabilities.TimeSeries,
        PeriodDateType = dataStore.PeriodDateType,
        TitleMode = dataStore.TitleMode,
        CanSelectTarget = dataStore.CanSelectTarget,
        DocumentName = "Converted document",
        DataStoreSheetName = dataStore.DataStoreSheetName,
        DataStoreName = dataStore.DataStoreName
      };
      foreach (var metaInclusion in dataStore.MetaInclusions)
        target.MetaInclusions.Add(metaInclusion);
      PortChannelCalculations(dataStore, target);
      return target;
    }

    /// <summary>
    /// Blank entities become blank, included channel settings with no analysis channel. Every other
    /// entity gets one new channel id shared by its series-list channel, the target's channel
    /// setting, and as parent of its rate-of-change and arithmetic channels, so the chained
    /// analyses line up with their series.
    /// </summary>
    private void PortChannelCalculations(
      IDataStoreDefinition source,
      DocumentDataStoreDefinition target)
    {
      var model = m_resolver.Resolve<ManuscriptDataModel>();
      var seriesListAnalysis = DataModel.CreateNewAnalysis("SeriesList");
      var seriesListProperties = CreateSeriesListProperties(source);
      var inputProperties = seriesListProperties.InputProperties;
      AnalysisProperties rateOfChangeAnalysis = null;
      // Each optional analysis is created once, only when CalculationManager reports the source
      // uses it, and then receives channels inside the loop.
      if (CalculationManager.HasRateOfChangeAnalysis(source))
        rateOfChangeAnalysis = DataModel.CreateNewAnalysis("RateOfChange");
      AnalysisProperties arithmeticAnalysis = null;
      if (CalculationManager.HasScalingApplied(source))
        arithmeticAnalysis = DataModel.CreateNewAnalysis("Arithmetic");
      foreach (SeriesCalculationSetting entity in source.Entities)
      {
        if (entity.IsBlank)
        {
          target.ChannelSettings.Add(new ChannelSetting()
          {
            IsBlank = true,
            IsIncluded = true
          });
        }
        else
        {
          var seriesListChannel = new SeriesListChannelProperties()
          {
            SeriesExpression = entity.ToSeriesExpressionWithRevision()
          };
          var channelId = Manuscript.CreateChannelId();
          var channelProperties = ManuscriptPropertiesBase.CreateChannelProperties(channelId);
          channelProperties.StoreRecord(seriesListChannel, m_converter);
          seriesListAnalysis.StoreChannelProperties(channelProperties);
          var channelSetting = new ChannelSetting(channelId, true);
          target.ChannelSettings.Add(channelSetting);
          // The input channel gets its own random id, separate from channelId.
          inputProperties.Channels.Add(new SeriesListInputChannelProperties()
          {
            ChannelId = Guid.NewGuid().ToString(),
            PrimaryName = entity.PrimaryName
          });
          if (rateOfChangeAnalysis != null)
          {
            var rateOfChangeChannel = entity.RateOfChangeAnalysis.ChannelProperties;
            // A series without rate-of-change channel properties gets no channel in that analysis.
            if (rateOfChangeChannel != null)
              StoreChannelSettings(rateOfChangeChannel, channelProperties, rateOfChangeAnalysis);
          }
          if (arithmeticAnalysis != null)
          {
            // Once the arithmetic analysis exists every non-blank series gets a channel; unscaled
            // series get operand 0 with operation None.
            var arithmeticSettings = GetArithmeticSettings(entity);
            var arithmeticChannel = new ArithmeticChannelProperties()
            {
              ValueOperand = arithmeticSettings.First,
              ValueOperation = arithmeticSettings.Second
            };
            StoreChannelSettings(arithmeticChannel, channelProperties, arithmeticAnalysis);
          }
        }
      }
      // Analyses are chained as series list, rate of change, arithmetic; id tracks the last one
      // added so each is inserted after its predecessor.
      seriesListAnalysis.StoreNestedRecord(seriesListProperties, m_converter);
      model.AddRootAnalysis(seriesListAnalysis);
      var id = seriesListAnalysis.Id;
      if (rateOfChangeAnalysis != null)
      {
        model.AddAnalysisAfter(id, new AnalysisProperties[1]
        {
          rateOfChangeAnalysis
        });
        model.UpdateManuscriptProperties(rateOfChangeAnalysis);
        id = rateOfChangeAnalysis.Id;
      }
      if (arithmeticAnalysis != null)
      {
        model.AddAnalysisAfter(id, new AnalysisProperties[1]
        {
          arithmeticAnalysis
        });
        model.UpdateManuscriptProperties(arithmeticAnalysis);
        id = arithmeticAnalysis.Id;
      }
      target.AnalysisId = id.ToString();
      model.PrimaryAnalysisId = id;
      target.DocumentXml = model.SaveToXmlDocument(null);
    }

    /// <summary>
    /// Wraps a settings record in a channel carrying the parent's id, or one created without a
    /// parent id, and stores it in the given analysis.
    /// </summary>
    private void StoreChannelSettings(
      object channelProperties,
      AnalysisChannelProperties parentChannel,
      AnalysisProperties propertyStore)
    {
      var analysisChannel = parentChannel == null
        ? ManuscriptPropertiesBase.CreateChannelProperties()
        : ManuscriptPropertiesBase.CreateChannelProperties(parentChannel.Id);
      analysisChannel.StoreRecord(channelProperties, m_converter);
      propertyStore.StoreChannelProperties(analysisChannel);
    }

    /// <summary>
    /// Maps a power-of-ten scale factor to operand and operation: factor 3 gives 1000 with
    /// Multiply, factor -2 gives 100 with Divide, and null or zero gives 0 with None.
    /// </summary>
    private static Pair<double, ArithmeticOperation> GetArithmeticSettings(
      SeriesCalculationSetting series)
    {
      var scaleSetting = series.ScaleSetting;
      if (scaleSetting == null || scaleSetting.ScaleFactor == 0)
        return Pair.Create<double, ArithmeticOperation>(0.0, ArithmeticOperation.None);
      var factor = Math.Pow(10.0, Math.Abs(scaleSetting.ScaleFactor));
      return scaleSetting.ScaleFactor > 0 ? Pair.Create(factor, ArithmeticOperation.Multiply) :
        Pair.Create(factor, ArithmeticOperation.Divide);
    }

    /// <summary>
    /// Copies conversion methods into the input properties and frequency settings onto the list; a
    /// currency of None, in any case, is left unset.
    /// </summary>
    private static SeriesListProperties CreateSeriesListProperties(IDataStoreDefinition dataStore)
    {
      var seriesListProperties = new SeriesListProperties();
      var seriesListInputProperties = new SeriesListInputProperties()
      {
        ToLowerFrequencyConversionMethod = dataStore.ToLowerFrequencyConversionMethod,
        ToHigherFrequencyConversionMethod = dataStore.ToHigherFrequencyConversionMethod,
        CurrencyConversionMethod = dataStore.CurrencyConversionMethod,
        MissingValueMethod = dataStore.MissingValueMethod,
        PartialPeriodsMethod = dataStore.PartialPeriodsToLowerConversionMethod
      };
      seriesListProperties.InputProperties = seriesListInputProperties;
      seriesListProperties.Frequency = dataStore.Frequency;
      seriesListProperties.FrequencyMode = dataStore.FrequencyMode;
      if (!string.Equals(dataStore.Currency, "None", StringComparison.OrdinalIgnoreCase))
        seriesListProperties.Currency = dataStore.Currency;
      return seriesListProperties;
    }
  }
}
