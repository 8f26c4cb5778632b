using System.Collections.Immutable;

#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public class SeriesListEmbeddedSeriesProperties : ChannelsPropertiesBase<SeriesListEmbeddedSeriesChannelProperties>
    {
#pragma warning disable CA1810
        static SeriesListEmbeddedSeriesProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesListEmbeddedSeriesProperties>(ApplyVariablesGenerated);
        }
#pragma warning restore CA1810

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables,
            ZallaRen.Common.IConverter                 __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ChannelsPropertiesBase<SeriesListEmbeddedSeriesChannelProperties>), __store, __variables, __converter);
        }
    }
}
