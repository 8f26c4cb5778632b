/*
 * Time chart presentation that adds no behaviour of its own: it passes one shared static
 * TimeChartPresentationInformation and all the injected services to ChartPresentationBase.
 */
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
  public sealed class TimeChartPresentation : ChartPresentationBase
  {
    /// <summary>
    /// Created once and shared, so every instance hands the base constructor this same object.
    /// </summary>
    public static TimeChartPresentationInformation TimeChartPresentationInformation { get; } = new TimeChartPresentationInformation();

    public TimeChartPresentation(IDictionaryAttributeCollectionSource attributeCollectionSource,
                                 IConverter converter,
                                 IRecordFactory recordFactory,
                                 IDynamicTextProcessor dynamicTextProcessor,
                                 ITitleGenerator titleGenerator,
                                 IUsageCounter usageCounter)
      : base(TimeChartPresentationInformation, attributeCollectionSource, converter, recordFactory, dynamicTextProcessor, titleGenerator, usageCounter)
    {}
  }
}
