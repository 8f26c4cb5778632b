/*
 * Ordinal (undated) scatter chart presentation built on ChartPresentationBase. It hands
 * OrdinalScatterChartPresentationInformation.Instance and its injected services to the base. It
 * overrides three base hooks: the default frequency, where channel results are read from, and
 * which lists are kept.
 */
using System.Collections.Generic;
using Unity;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	public sealed class OrdinalScatterChartPresentation : ChartPresentationBase
	{
		#region ChartPresentationBase implementations -------------------------------------------------------------------

		/// <summary>
		/// Every service goes to the base unchanged; the only value this class adds is its own
		/// information instance.
		/// </summary>
		public OrdinalScatterChartPresentation(IDictionaryAttributeCollectionSource attributeCollectionSource,
			IConverter converter,
			RecordFactory recordFactory,
			IDynamicTextProcessor dynamicTextProcessor,
			ITitleGenerator titleGenerator,
			IUsageCounter usageCounter,
			IClock clock) : base(OrdinalScatterChartPresentationInformation.Instance,
			attributeCollectionSource, converter, recordFactory, dynamicTextProcessor, titleGenerator,
			usageCounter, clock)
		{
		}

		/// <summary>
		/// Frequency used when none is chosen: Ordinal (undated), where the base uses a dated one.
		/// </summary>
		protected override SeriesCalendarFrequency DefaultFrequency => SeriesCalendarFrequency.Ordinal;

		/// <summary>
		/// Reads channel results only from the calculation result's OrdinalSeries.
		/// </summary>
		protected override IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
		{
			return inputCalculationResult.OrdinalSeries.ChannelCalculationResults;
		}

		/// <summary>
		/// Keeps a list only when its IsOrdinal flag is true, so dated lists are dropped.
		/// </summary>
		protected override bool ListFilter(ListChannelCalculationResult list)
		{
			return list.IsOrdinal;
		}
		#endregion ChartPresentationBase implementations
	}
}
