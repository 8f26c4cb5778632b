/*
 * Title text sources; SeriesName is zero and so the default value.
 */
namespace ZallaRen.Analytics.Analyses.Transpose
{
    public enum TitleOptions
    {
        SeriesName,
        ListName,
        AnalysisText
    }
}
