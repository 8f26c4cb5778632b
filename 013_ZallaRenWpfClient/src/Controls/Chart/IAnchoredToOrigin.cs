/*
 * Implemented by elements tied to a double-valued range axis, exposed as AnchoredAxis.
 */
namespace ZallaRen.WpfClient.Controls.Chart;

public interface IAnchoredToOrigin
{
	IRangeAxis<double> AnchoredAxis { get; }
}
