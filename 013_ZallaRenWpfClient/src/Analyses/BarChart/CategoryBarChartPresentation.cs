/*
 * Adapts the shared bar chart presentation to category data. It passes one static information
 * object up to the base constructor. It takes calculation results from the ordinal series, and it
 * keeps only ordinal lists.
 */
using System.Collections.Generic;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Analyses.BarChart;

public sealed class CategoryBarChartPresentation : BarChartPresentationBase
{
  public CategoryBarChartPresentation(IConverter converter,
    IRecordFactory recordFactory, IDynamicTextProcessor dynamicTextProcessor, ITitleGenerator titleGenerator,
    IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource, IUsageCounter usageCounter) : base(CategoryBarChartPresentationInformation,
    converter, recordFactory, dynamicTextProcessor, titleGenerator, dictionaryAttributeCollectionSource, usageCounter) {}

  /// <summary>
  /// This object is created once for the type and shared by every instance, because each
  /// constructor passes the same one to the base.
  /// </summary>
  public static CategoryBarChartPresentationInformation CategoryBarChartPresentationInformation { get; } = new();

  /// <summary>
  /// Only the ordinal series of the input result is read here, and any other series it carries are
  /// ignored.
  /// </summary>
  protected override IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult) =>
    inputCalculationResult.OrdinalSeries.ChannelCalculationResults;

  /// <summary>
  /// Lists whose IsOrdinal is false are left out.
  /// </summary>
  protected override bool ListFilter(ListChannelCalculationResult list) => list.IsOrdinal;
}
