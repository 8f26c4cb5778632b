/*
 * Reference frame for a bar-chart position; GraphArea is the zero default.
 */
namespace ZallaRen.WpfClient.Controls.BarChart;

public enum RelativePosition
{
	GraphArea,
	ColumnContent,
	Chart
}
