using System.Windows;
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.Svg;

namespace ZallaRen.WpfClient.Modules.TimeChartCopySpecial
{
	/// <summary>
	/// How the user chose to copy the chart: the clipboard and embedded formats, whether with a
	/// link, the font rendering, and a size to render at (null keeps the chart's size).
	/// </summary>
	public sealed record TimeChartCopySpecialInstruction(
		ChartClipboardFormats ClipboardFormats,
		ChartClipboardFormats EmbeddedFormats,
		bool CopyAsLink,
		FontRenderingPolicy FontRenderingPolicy,
		Size? ChartSize = null,
		ChartSizeUnit? ChartUnit = null,
		Size? ChartSizeInUnit = null);
}
