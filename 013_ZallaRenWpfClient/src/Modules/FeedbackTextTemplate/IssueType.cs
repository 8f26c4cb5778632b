/*
 * Issue kinds, each with a Description attribute that gives its display text.
 */
using System.ComponentModel;

namespace ZallaRen.WpfClient.Modules.FeedbackTextTemplate {
	public enum IssueType {
		[Description("Bug")]
		Bug,
		[Description("New modification")]
		NewModification
	}
}
