using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.Feedback
{
	/// <summary>
	/// Shows the feedback dialog over the active window: as a message to support, or as the
	/// request to upgrade the account.
	/// </summary>
	public sealed class FeedbackController : IFeedbackController
	{
		private readonly IResolver m_resolver;
		private readonly IModalDialogHost m_dialogHost;

		public FeedbackController(IResolver resolver, IModalDialogHost dialogHost)
		{
			m_resolver = resolver;
			m_dialogHost = dialogHost;
		}

		public void ShowDialog() => Show(FeedbackDialogViewSettings.FeedbackDialogViewSettings.SupportMessage);

		public void ShowDialogForPremiumAccess() => Show(FeedbackDialogViewSettings.FeedbackDialogViewSettings.PremiumAccess);

		private void Show(FeedbackDialogViewSettings.IFeedbackDialogViewSettings settings)
		{
			var dialog = m_resolver.Resolve<FeedbackDialogViewModel>();
			dialog.Settings = settings;
			m_dialogHost.ShowDialog(dialog);
		}
	}
}
