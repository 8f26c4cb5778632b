/*
 * Lets a bar chart column view model report its column type.
 */
using ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.WpfClient.BarChart {

	public interface IColumnViewModel {
		ColumnType ColumnType { get; }
	}
}
