/*
 * Exposes the selected chart element through one read-only property.
 */
namespace ZallaRen.WpfClient.Chart;

public interface ISelectedElementInformation
{
	ISelectedChartElement SelectedChartElement { get; }
}
