/*
 * Supplies the bar chart variant for ordinal data: it hands the base class its shared descriptor
 * and services, then narrows the base's input to the ordinal series' channel results and to list
 * results marked ordinal.
 */
using System.Collections.Generic;

using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.Common;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.BarChart
{
  public sealed class CategoryBarChartPresentation: BarChartPresentationBase
  {
    public CategoryBarChartPresentation( IConverter converter, RecordFactory recordFactory, IDynamicTextProcessor dynamicTextProcessor, ITitleGenerator titleGenerator, IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource, IUsageCounter usageCounter, IClock clock )
      : base( CategoryBarChartPresentationInformation, converter, recordFactory, dynamicTextProcessor, titleGenerator, dictionaryAttributeCollectionSource, usageCounter, clock ) { }

    /// <summary>
    /// Created once when the type initializes, so every instance passes the same descriptor object
    /// to the base constructor.
    /// </summary>
    public static CategoryBarChartPresentationInformation CategoryBarChartPresentationInformation { get; } = new CategoryBarChartPresentationInformation();

    protected override IEnumerable<ChannelCalculationResult> GetCalculationResults( CalculationResult inputCalculationResult )
    {
      return inputCalculationResult.OrdinalSeries.ChannelCalculationResults;
    }

    protected override bool ListFilter( ListChannelCalculationResult list )
    {
      // Lists whose IsOrdinal is false are left out.
      return list.IsOrdinal;
    }
  }
}
