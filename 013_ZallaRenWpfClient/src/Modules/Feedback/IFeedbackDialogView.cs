/*
 * Feedback dialog view, which can be closed from code.
 */
using ZallaRen.WpfClient.Modules.Feedback;

namespace ZallaRen.WpfClient.Modules.Feedback {
	public interface IFeedbackDialogView : IDialogView<FeedbackDialogViewModel> {

		void Close();
	}
}
