/*
 * Shows the event subscription dialog and takes no arguments.
 */
using ZallaRen.WpfClient.Modules.EventSubscriptions.ViewModels;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions {
	public interface ISubscriptionController {
		void ShowDialog();
	}
}
