/*
 * Records a width and height pair, plus a fixed type-wide Key.
 */
namespace ZallaRen.ClientContract.Settings;

public sealed record AssetDownloadSettings(double Width, double Height) : ClientContractSettings
{
    public static string Key { get; } = "AvaloniaAssetDownloadLastAddedSize";
}
