/*
 * Tells chart code whether the chart is read-only or may be edited.
 */
namespace ZallaRen.WpfClient.Chart {
	public interface IChartPermissions {

		bool IsReadOnly { get; }
	}
}
