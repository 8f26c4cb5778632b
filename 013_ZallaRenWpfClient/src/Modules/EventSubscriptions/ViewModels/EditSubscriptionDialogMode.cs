/*
 * Says whether the subscription dialog creates a subscription or edits one.
 */
namespace ZallaRen.WpfClient.Modules.EventSubscriptions.ViewModels {
	public enum EditSubscriptionDialogMode {
		Create,
		Edit,
	}
}
