/*
 * Registers a variable applier for ReportProperties that simply applies variables as the base
 * class VariableProperties does.
 */
using ZallaRen.AnalyticsProperties;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.Report
{
    public class ReportProperties : ZallaRen.AnalyticsProperties.Analyses.VariableProperties
    {
        static ReportProperties()
        {
            // Needed to refresh calculated values
            ManuscriptUtilities.RegisterApplyVariables<ReportProperties>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Passing the base type means only VariableProperties members receive document
            // variables here.
            ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.VariableProperties), __store, __variables, __converter);
        }
    }
}
