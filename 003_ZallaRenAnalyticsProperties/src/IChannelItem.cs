/*
 * Lets an implementer get and set one string, AnalysisChannelId.
 */
namespace ZallaRen.AnalyticsProperties
{
    public interface IChannelItem
    {
        string AnalysisChannelId { get; set; }
    }
}
