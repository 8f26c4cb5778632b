/*
 * Shows or hides the window that displays a ruler legend view model.
 */
namespace ZallaRen.WpfClient.Chart {
	public interface IChartRulerController {

		void ShowRulerWindow(RulerLegendViewModel rulerViewModel);

		void HideRulerWindow();
	}
}
