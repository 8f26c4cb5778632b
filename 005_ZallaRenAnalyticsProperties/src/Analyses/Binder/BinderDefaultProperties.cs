/*
 * Binder template properties built with a fresh PageDefaultProperties as their page defaults,
 * adding no properties of their own.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class BinderDefaultProperties : BinderTemplateProperties
    {
        public BinderDefaultProperties() : this(new PageDefaultProperties())
        {
        }

        protected BinderDefaultProperties(PageDefaultProperties pageDefaults)
            : base(pageDefaults)
        {
        }

        static BinderDefaultProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<BinderDefaultProperties>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Variables are resolved against BinderTemplateProperties, the type whose properties
            // this class inherits unchanged.
            ManuscriptUtilities.ApplyVariables(typeof(BinderTemplateProperties), __store, __variables, __converter);
        }
    }
}
