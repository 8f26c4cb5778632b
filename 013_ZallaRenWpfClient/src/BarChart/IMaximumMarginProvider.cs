/*
 * Supplies a maximum margin value on demand to bar chart code.
 */
namespace ZallaRen.WpfClient.BarChart
{
	public interface IMaximumMarginProvider
	{
		double GetMaximumMargin();
	}
}
