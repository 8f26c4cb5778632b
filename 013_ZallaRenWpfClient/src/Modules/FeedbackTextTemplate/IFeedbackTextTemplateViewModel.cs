/*
 * Observable feedback text, plus a read-only flag that says whether the required values are
 * present.
 */
using System.ComponentModel;

namespace ZallaRen.WpfClient.Modules.FeedbackTextTemplate {
	public interface IFeedbackTextTemplateViewModel : INotifyPropertyChanged {
		string FeedbackText { get; set; }
		bool HasRequiredValues { get; }
	}
}
