/*
 * Abstract annotation settings that take on every font and text style property of
 * StyleFontPropertiesBase and identify themselves to channel handling through OrnamentId.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	public abstract class AnnotationProperties : global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase, global::ZallaRen.AnalyticsProperties.IChannelItem
	{
		/// <summary>
		/// IChannelItem's channel id is stored in OrnamentId, so reading or writing either one
		/// affects the same value.
		/// </summary>
		string global::ZallaRen.AnalyticsProperties.IChannelItem.AnalysisChannelId
		{
			get { return OrnamentId; }
			set { OrnamentId = value; }
		}
		
		[global::ZallaRen.AnalyticsProperties.ManuscriptChannelIdPropertyAttribute]
		public string OrnamentId { get; set; }
	
	public override string ToString()
	{
		// Without an OrnamentId there is no channel property name, so ToString returns null.
		if (OrnamentId == null)
			return null;
		return global::ZallaRen.AnalyticsProperties.Manuscript.CreateChannelPropertyName(OrnamentId);
	}
	
	static AnnotationProperties()
	{
		global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AnnotationProperties>(ApplyVariablesGenerated);
	}
	private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
	{
		// Variables are resolved with the mapping registered for StyleFontPropertiesBase, because
		// the shown code adds no bindable properties of its own.
		global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase), __store, __variables, __converter);
	}
	
	}
}
