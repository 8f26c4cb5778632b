/*
 * Reuses AxisAnnotationValueLabelProperties unchanged under a template-specific type name and adds
 * no members.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class TemplateAxisAnnotationValueLabelProperties : AxisAnnotationValueLabelProperties
    {
    }
}
