/*
 * Time chart magnitude name settings: a sealed subclass that adds no members to
 * MagnitudeNameTemplateProperties.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Localization;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	public sealed class MagnitudeNameProperties : MagnitudeNameTemplateProperties
	{
	}
}
