/*
 * Hooks this channels-properties type into document-variable handling: its static constructor
 * registers a handler that passes the store, variables and converter to
 * ManuscriptUtilities.ApplyVariables, naming the closed generic base type instead of this derived
 * type.
 */
using System.Collections.Generic;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
	public class SeriesListSuppressedDiscontinuedProperties : ChannelsPropertiesBase<SeriesListSuppressedDiscontinuedSeriesChannelProperties>
	{
		static SeriesListSuppressedDiscontinuedProperties()
			=> ManuscriptUtilities.RegisterApplyVariables<SeriesListSuppressedDiscontinuedProperties>(ApplyVariablesGenerated);

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
			=> ManuscriptUtilities.ApplyVariables(typeof(ChannelsPropertiesBase<SeriesListSuppressedDiscontinuedSeriesChannelProperties>), __store, __variables, __converter);
	}
}
