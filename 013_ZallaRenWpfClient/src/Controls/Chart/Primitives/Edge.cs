/*
 * Edge and RelativeEdge list placements; Center and Fill are their zero defaults.
 */
namespace ZallaRen.WpfClient.Controls.Chart.Primitives;

public enum Edge
{
	Center,
	Left,
	Top,
	Right,
	Bottom
}

public enum RelativeEdge
{
	Fill,
	CenterLeft,
	InnerLeft,
	CenterRight,
	InnerRight
}
