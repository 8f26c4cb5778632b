/*
 * Observable template that builds feedback text and checks for required values.
 */
using System.ComponentModel;

namespace ZallaRen.WpfClient.Modules.FeedbackTextTemplate {
	public interface IIssueTemplate : INotifyPropertyChanged {
		string CreateFeedbackText();

		bool HasRequiredValues();
	}
}
