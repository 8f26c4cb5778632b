/*
 * Builds the table presentation for ordinal series. The base class runs one task per channel, and
 * each task only carries the input error message over to its output. Afterwards DoCalculate
 * gathers the error-free channel series and generates common and per-series titles from their
 * metadata. It then stores a table format instruction in the result.
 */
namespace ZallaRen.Analytics.Analyses.SeriesTable
{
  using ZallaRen.AnalyticsProperties;
  using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
  using System.Threading.Tasks;
  using System.Collections.Generic;
  using System.Linq;
  using ZallaRen.Collections;
  using ZallaRen.Common;
  using System;
  using ZallaRen.Common.Entities;
  using ZallaRen.Common.Logging;
  using ZallaRen.Communication.Entity;
  using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
  using ZallaRen.Common.Utilities;

  public sealed class OrdinalSeriesTablePresentation : CalculatorWithChannelsBase<TableProperties, TableChannelProperties, ChannelCalculationTask<TableProperties, TableChannelProperties>>
  {
    private readonly ITitleGenerator m_titleGenerator;

    private readonly IConverter m_valueConverter;

    /// <summary>
    /// The base class receives a task factory, a selector for the ordinal series channel results
    /// and a predicate on IsOrdinal. The converter is also kept here so DoCalculate can load the
    /// table properties.
    /// </summary>
    public OrdinalSeriesTablePresentation(IConverter converter, ILogger logger, IRecordFactory recordFactory, ITitleGenerator titleGenerator)
      : base(
        converter,
        logger,
        recordFactory,
        () => new ChannelCalculationTask<TableProperties, TableChannelProperties>(),
        x => x.OrdinalSeries.ChannelCalculationResults,
        l => l.IsOrdinal)
    {
      m_valueConverter = converter;
      m_titleGenerator = titleGenerator;
    }

    public static OrdinalSeriesTablePresentationInformation TablePresentationInformation { get; } = new ();

    public override IAnalysisInformation AnalysisInformation => TablePresentationInformation;

    public override async Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
    {
      var calculationResult = await base.DoCalculate(coordinator, taskId, analysisProperties, inputData, result).ConfigureAwait(false);
      // The table is only built when the base calculation succeeded, but the base result is
      // returned either way.
      if (calculationResult)
      {
        var seriesMetadata = new List<MetaAttributeCollection>();
        var seriesList = new List<Pair<string, Series>>(result.InternalChannelSettings.Count());
        // Channels are taken in Id order, and those without a series or with an error message are
        // left out. seriesList and seriesMetadata are filled together, so each position in both
        // refers to the same channel.
        foreach (var internalChannelSetting in result.InternalChannelSettings.OrderBy(a => a.Id).Where(o => o.ParentCalculationResult.Series != null))
        {
          var channelResult = internalChannelSetting.ParentCalculationResult;
          if (string.IsNullOrEmpty(channelResult.ErrorMessage))
          {
            seriesList.Add(Pair.Create(channelResult.Id, channelResult.Series));
            seriesMetadata.Add(channelResult.MetaAttributes);
          }
        }

        var commonProperties = new TableProperties();
        analysisProperties.LoadRecord(commonProperties, m_valueConverter);

        var titleResult =
          await
            m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
              "TimeSeries",
              seriesMetadata,
              null,
              EmptyTitleTreatment.Accept,
              coordinator.CancellationToken).ConfigureAwait(false);

        // The time-series presentation builds the table instruction here, with a null common title
        // replaced by an empty one.
        result.InternalSettings = TimeSeriesTablePresentation.CreateTableFormatInstruction(
          commonProperties,
          new SeriesTableFormattingInstruction.SeriesTitleGeneratorResult(
            titleResult.CommonTitle ?? string.Empty,
            titleResult.UniqueTitles),
          seriesList);
      }

      return calculationResult;
    }

    protected override bool CalculateTask(ChannelCalculationTask<TableProperties, TableChannelProperties> calculationTask, IProgressReportTracker progressReporter)
    {
      // Per channel, nothing is computed beyond carrying the input error message over, and the
      // task always reports success.
      calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
      return true;
    }
  }
}
