using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Common;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.PieChart
{

	/// <summary>
	/// Implements <see cref="IPieChartPresentation"/> for <see cref="WellKnownAnalysisTags.CategoryPieChart"/> analysis which can be arranged on canvas.
	/// </summary>
	public sealed class CategoryPieChartPresentation : PieChartPresentationBase
	{

		/// <summary>
		/// A single shared instance, passed to the base constructor by every presentation of this
		/// type.
		/// </summary>
		public static CategoryPieChartPresentationInformation CategoryPieChartPresentationInformation { get; } = new CategoryPieChartPresentationInformation();

		/// <summary>
		/// Initializes new instance of <see cref="CategoryPieChartPresentation"/> with specified argument(s).
		/// </summary>
		/// <param name="converter">Used to convert weight values from and to strings.</param>
		/// <param name="recordFactory">Used to create <see cref="Record"/>s for <see cref="IAnalysis.GetDocumentRecords"/>.</param>
		/// <param name="dynamicTextProcessor">Maps dynamic text to dynamic values.</param>
		public CategoryPieChartPresentation(
			IConverter converter,
			RecordFactory recordFactory,
			IDynamicTextProcessor dynamicTextProcessor,
			IClock clock
		) : base(CategoryPieChartPresentationInformation, converter, recordFactory, dynamicTextProcessor, clock)
		{
		}

		/// <summary>
		/// Only the ordinal series is taken, so results from any other series of the input are
		/// ignored.
		/// </summary>
		protected override IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
		{
			return inputCalculationResult.OrdinalSeries.ChannelCalculationResults;
		}

		/// <summary>
		/// Keeps only ordinal lists, in line with taking results from the ordinal series only.
		/// </summary>
		protected override bool ListFilter(ListChannelCalculationResult list)
		{
			return list.IsOrdinal;
		}
	}
}
