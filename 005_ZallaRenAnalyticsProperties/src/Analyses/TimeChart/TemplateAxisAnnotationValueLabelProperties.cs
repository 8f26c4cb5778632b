/*
 * Adds no properties to AxisAnnotationValueLabelProperties and only registers, in its static
 * constructor, a variable-application routine for this type that defers to the base type's
 * handling.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public class TemplateAxisAnnotationValueLabelProperties : AxisAnnotationValueLabelProperties
    {
        static TemplateAxisAnnotationValueLabelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<TemplateAxisAnnotationValueLabelProperties>(ApplyVariablesGenerated);
        }


        /// <summary>
        /// Passes the base type to ManuscriptUtilities.ApplyVariables, so variable resolution for a
        /// store of this subclass follows exactly what is done for
        /// AxisAnnotationValueLabelProperties.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(AxisAnnotationValueLabelProperties), __store, __variables, __converter);
        }
    }
}
