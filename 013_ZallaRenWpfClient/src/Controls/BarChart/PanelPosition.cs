/*
 * Places a bar-chart panel; Left has value zero and is the default.
 */
namespace ZallaRen.WpfClient.Controls.BarChart;

public enum PanelPosition
{
	Left,
	Right,
	Top,
	Bottom,
	Chart,
	Column,
	RelativeColumnTop,
	RelativeColumnBottom
}
