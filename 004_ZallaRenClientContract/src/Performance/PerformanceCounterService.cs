/*
 * A contract for asset performance counters: it triggers an event for a path, reads stats per
 * asset or for all assets, and exports them as CSV text.
 */
namespace ZallaRen.ClientContract.Performance;

using System.Threading.Tasks;
using ZallaRen.ClientContract.Events;
using ZallaRen.Common;

public interface IPerformanceCounterService
{
    Task Trigger(Mri path, AssetCounterEvent payload);
    Task<PerformanceData[]> GetStatsOverview();
    Task<PerformanceData> GetStats(string assetId);
    Task<string> GenerateCsvFile();
}

/// <summary>
/// The four uint fields have the same names as the counters in WellKnownAssetPerformanceCounters.
/// </summary>
public record PerformanceData(string Id, uint Open, uint Ruler, uint Zoom, uint Variables);
