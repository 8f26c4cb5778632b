/*
 * Sealed time chart subclass of MagnitudeNameTemplateProperties that adds no members.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public sealed class MagnitudeNameProperties : MagnitudeNameTemplateProperties
    {
    }
}
