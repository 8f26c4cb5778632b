using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	/// <summary>ManuscriptChannelsProperties for FormatRules</summary>
	// ReSharper disable once PartialTypeWithSinglePart
	public partial class FormatRulesProperties : PropertyChangedBase
	{
		/// <summary>Property for Rules</summary>
		[ManuscriptChannelsProperty]
		public ObservableCollection<FormatRuleProperties> Rules { get; } = new ObservableCollection<FormatRuleProperties>();
	}
}
