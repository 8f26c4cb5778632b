/*
 * How a chart's size is set; Dynamic is the zero default.
 */
namespace ZallaRen.WpfClient.Documents;

public enum ChartSizeMode
{
	Dynamic,
	ApplicationFixed,
	ChartFixed
}
