/*
 * Base class for per-channel settings that carries the analysis channel id, tagged with
 * ManuscriptChannelIdProperty.
 */
namespace ZallaRen.Analytics.Analyses.CommonProperties
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class ChannelPropertiesBase : PropertyChangedBase
    {
        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }
    }
}
