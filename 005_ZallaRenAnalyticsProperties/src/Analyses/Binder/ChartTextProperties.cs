/*
 * Adds no properties of its own to ChartTextDefaultProperties. Its static constructor only
 * registers a variable applier for this type, and that applier forwards to the parent type so that
 * the inherited template sources are still resolved on the store.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class ChartTextProperties : global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextDefaultProperties
    {
        static ChartTextProperties()
        {
            ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextProperties>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextDefaultProperties), __store, __variables, __converter);
        }
    }
}
