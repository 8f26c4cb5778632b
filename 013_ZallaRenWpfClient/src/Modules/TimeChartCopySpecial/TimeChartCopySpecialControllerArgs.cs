using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.Modules.TimeChartCopySpecial
{
	/// <summary>
	/// What the copy special dialog starts from: whether the chart's document has a file (a copy
	/// can then link to it), the chart's size on screen, which options the chart offers, the size
	/// and unit chosen so far, the chart's analysis and the document.
	/// </summary>
	public sealed record TimeChartCopySpecialControllerArgs(
		bool HasFileSource,
		Size RenderSize,
		bool CanChangeSize,
		bool CanCopyData,
		Size SizeInUnit,
		ChartSizeUnit Unit,
		bool CanEmbed,
		IAnalysisInformation AnalysisInformation,
		IPresentationSizeProvider SizeProvider,
		IFileDocument? Document);
}
