/*
 * Derives from FormatRuleProperties with an empty constructor and adds no members.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Analyses.BarChart.FormatRules;

namespace ZallaRen.WpfClient.BarChart
{
	public class FormatRuleViewProperties : FormatRuleProperties
	{
		public FormatRuleViewProperties()
		{
		}
	}
}
