/*
 * Reuses AxisAnnotationValueLabelProperties unchanged under a template-specific type name.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public class TemplateAxisAnnotationValueLabelProperties : AxisAnnotationValueLabelProperties
    {
    }
}
