/*
 * Declares title options; SeriesName, at zero, is the default value.
 */
using ZallaRen.Common;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.Transpose
{
    public enum TitleOptions
    {
        SeriesName,
        ListName,
        AnalysisText
    }

}
