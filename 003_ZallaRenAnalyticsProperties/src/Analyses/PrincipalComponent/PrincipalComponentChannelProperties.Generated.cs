/*
 * Ties this channel type into the variable machinery. The static constructor registers
 * ApplyVariablesGenerated for the type, and that hook only forwards to the ListChannelBase
 * variable step, because the class declares no settings or sources of its own.
 */
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent
{
    public class PrincipalComponentChannelProperties : global::ZallaRen.AnalyticsProperties.Analyses.ListChannelBase
    {
        static PrincipalComponentChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<PrincipalComponentChannelProperties>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) { ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListChannelBase), __store, __variables, __converter); }
    }
}
