/*
 * Immutable event naming a counter and the slide and chart it concerns.
 */
namespace ZallaRen.ClientContract.Events
{
    public record AssetCounterEvent(string CounterName, string SlideId, string ChartId);
}
