/*
 * Time chart localized frequency name settings: a sealed subclass that adds nothing to
 * LocalizedFrequencyNameTemplateProperties.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CommonProperties;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	public sealed class LocalizedFrequencyNameProperties : LocalizedFrequencyNameTemplateProperties
	{
	}
}
