/*
 * Defines the scatter chart variant of the chart presentation. It forwards its six services to
 * ChartPresentationBase together with one static ScatterChartPresentationInformation, created once
 * and shared by every instance, and it adds no members of its own.
 */
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;
using ZallaRen.UsageStatistics;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	public sealed class ScatterChartPresentation : ChartPresentationBase
	{
		public static ScatterChartPresentationInformation ScatterChartPresentationInformation { get; } =
			new ScatterChartPresentationInformation();

		public ScatterChartPresentation(IDictionaryAttributeCollectionSource attributeCollectionSource, IConverter converter, IRecordFactory recordFactory, IDynamicTextProcessor dynamicTextProcessor, ITitleGenerator titleGenerator, IUsageCounter usageCounter)
			: base(ScatterChartPresentationInformation, attributeCollectionSource, converter, recordFactory, dynamicTextProcessor, titleGenerator, usageCounter)
		{
		}
	}
}
