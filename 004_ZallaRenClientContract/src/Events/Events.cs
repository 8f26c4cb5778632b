/*
 * Defines an empty NightlyEvent record and string constants for the four asset performance
 * counters.
 */
namespace ZallaRen.ClientContract.Events;

using ZallaRen.Common;

public record NightlyEvent;

public static class WellKnownAssetPerformanceCounters
{
    public const string Open = "open";
    public const string Ruler = "ruler";
    public const string Zoom = "zoom";
    public const string Variables = "variables";
}
