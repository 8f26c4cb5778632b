namespace ZallaRen.WpfClient.Modules.Feedback.FeedbackDialogViewSettings {
	/// <summary>
	/// The two forms of the feedback dialog: a message to support, with the address to answer
	/// to, and the request to upgrade the account, which support answers through the account.
	/// </summary>
	public sealed class FeedbackDialogViewSettings : IFeedbackDialogViewSettings {
		public static FeedbackDialogViewSettings SupportMessage { get; } = new("Send a message to support", "Send message", true);

		public static FeedbackDialogViewSettings PremiumAccess { get; } = new("Request premium access", "Send request", false);

		private FeedbackDialogViewSettings(string title, string sendMessageButtonDescriptionText, bool isEmailAddressBoxVisible) {
			Title = title;
			SendMessageButtonDescriptionText = sendMessageButtonDescriptionText;
			IsEmailAddressBoxVisible = isEmailAddressBoxVisible;
		}

		public string Title { get; }

		public string SendMessageButtonDescriptionText { get; }

		public bool IsEmailAddressBoxVisible { get; }
	}
}
