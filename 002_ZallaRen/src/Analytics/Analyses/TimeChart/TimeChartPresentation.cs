using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	/// <summary>
	/// Implements <see cref="IChartPresentation"/> for <see cref="WellKnownAnalysisTags.TimeChart"/> analysis which can be arranged on canvas.
	/// </summary>
	public sealed class TimeChartPresentation : ChartPresentationBase
	{
/// <summary>
		/// Initializes new instance of <see cref="TimeChartPresentation"/> with specified argument(s).
		/// </summary>
		/// <param name="converter">Used to convert weight values from and to strings.</param>
		/// <param name="recordFactory">Used to create <see cref="Record"/>s for <see cref="IAnalysis.GetDocumentRecords"/>.</param>
		/// <param name="dynamicTextProcessor">Maps dynamic text to dynamic values.</param>
		public TimeChartPresentation(
			IDictionaryAttributeCollectionSource attributeCollectionSource,
			IConverter converter,
			RecordFactory recordFactory,
			IDynamicTextProcessor dynamicTextProcessor,
			ITitleGenerator titleGenerator,
			IUsageCounter usageCounter,
			IClock clock
		)
			: base(TimeChartPresentationInformation.Instance, attributeCollectionSource, converter, recordFactory, dynamicTextProcessor, titleGenerator, usageCounter, clock)
		{
		}
	}
}
