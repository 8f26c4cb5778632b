/*
 * Wraps a page's chart data array; record equality compares that array by reference.
 */
namespace ZallaRen.ClientContract.Publish;

public record PublishedAssetPageData(
    ChartData[] ChartData);
