/*
 * Adds a read-only integer Index to IChannelItem.
 */
namespace ZallaRen.AnalyticsProperties
{
    public interface IOrderedChannelProperties : IChannelItem
    {
        int Index { get; }
    }
}
