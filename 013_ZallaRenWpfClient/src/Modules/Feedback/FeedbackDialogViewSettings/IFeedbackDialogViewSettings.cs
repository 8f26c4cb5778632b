/*
 * Text and visibility settings for the feedback dialog: the title, the send button description and
 * whether the email box is shown.
 */
using System;

namespace ZallaRen.WpfClient.Modules.Feedback.FeedbackDialogViewSettings {
	public interface IFeedbackDialogViewSettings {
		String Title { get; }

		String SendMessageButtonDescriptionText { get; }

		bool IsEmailAddressBoxVisible { get; }
	}
}
