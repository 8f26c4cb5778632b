/*
 * Exposes a presentation analysis whose per-channel calculation copies only the input error
 * message to the output and produces no series of its own. The base class builds one plain channel
 * task per channel through the factory lambda in the constructor, then calls CalculateTask for
 * each task. Every instance reports the same static information object.
 */
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;

namespace ZallaRen.Analytics.Analyses.MyCalculatedSeries
  {
  public sealed class MyCalculatedSeriesPresentation : CalculatorWithChannelsBase<MyCalculatedSeriesProperties, MyCalculatedSeriesChannelProperties, ChannelCalculationTask<MyCalculatedSeriesProperties, MyCalculatedSeriesChannelProperties>>
    {
    public MyCalculatedSeriesPresentation(IConverter converter, ILogger logger, IRecordFactory recordFactory)
      : base(converter, logger, recordFactory, () => new ChannelCalculationTask<MyCalculatedSeriesProperties, MyCalculatedSeriesChannelProperties>())
      {
      }

    /// <inheritdoc />
    protected override bool StoreChannelPropertiesInInternalSettings => true;

    public override IAnalysisInformation AnalysisInformation => MySeriesPresentationInformation;

    /// <summary>
    /// Analysis information
    /// </summary>
    public static MyCalculatedSeriesPresentationInformation MySeriesPresentationInformation { get; } = new MyCalculatedSeriesPresentationInformation();

    /// <inheritdoc/>
    protected override bool CalculateTask(ChannelCalculationTask<MyCalculatedSeriesProperties, MyCalculatedSeriesChannelProperties> calculationTask, IProgressReportTracker progressReporter)
      {
      // Returning true after copying only the error keeps a failing input visible on this channel.
      // No output series is set here.
      calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
      return true;
      }
    }
  }
