/*
 * Shows the chart size dialog, seeded with a fixed width, height and unit.
 */
using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Modules.ChartSize {
	public interface IChartSizeDialogController {
		bool ShowDialog(double fixedWidth, double fixedHeight, ChartSizeUnit unit);
	}
}
