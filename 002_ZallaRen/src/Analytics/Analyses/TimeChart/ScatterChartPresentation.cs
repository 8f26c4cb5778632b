/*
 * Scatter chart presentation that adds no behaviour of its own and overrides nothing. Default
 * frequency, choice of results and list filtering all come from ChartPresentationBase.
 */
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
	public sealed class ScatterChartPresentation : ChartPresentationBase
	{
		#region ChartPresentationBase implementations -------------------------------------------------------------------

		/// <summary>
		/// Passes ScatterChartPresentationInformation.Instance with the injected services
		/// unchanged, and that instance is all that tells this class apart from the ordinal
		/// variant.
		/// </summary>
		public ScatterChartPresentation(IDictionaryAttributeCollectionSource attributeCollectionSource,
			IConverter converter,
			RecordFactory recordFactory,
			IDynamicTextProcessor dynamicTextProcessor,
			ITitleGenerator titleGenerator,
			IUsageCounter usageCounter,
			IClock clock) : base(ScatterChartPresentationInformation.Instance,
			attributeCollectionSource, converter, recordFactory, dynamicTextProcessor, titleGenerator,
			usageCounter, clock)
		{
		}

		#endregion ChartPresentationBase implementations
	}
}
