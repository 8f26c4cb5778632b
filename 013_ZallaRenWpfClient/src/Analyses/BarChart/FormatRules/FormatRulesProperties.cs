/*
 * Holds the ordered list of formatting rules for a bar chart as an observable collection that is
 * never replaced.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
	public class FormatRulesProperties : PropertyChangedBase
	{
		[ManuscriptChannelsProperty]
		public ObservableCollection<FormatRuleProperties> Rules { get; } = new ObservableCollection<FormatRuleProperties>();
	}
}
