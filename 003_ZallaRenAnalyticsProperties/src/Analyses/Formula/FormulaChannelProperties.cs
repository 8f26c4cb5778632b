/*
 * Adds nothing to SeriesListChannelProperties beyond registering, from its static constructor, a
 * variable routine that applies the base type's variables to the store.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Formula
{
    public class FormulaChannelProperties : SeriesList.SeriesListChannelProperties
    {
        static FormulaChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FormulaChannelProperties>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(SeriesList.SeriesListChannelProperties), __store, __variables, __converter);
        }
    }
}
