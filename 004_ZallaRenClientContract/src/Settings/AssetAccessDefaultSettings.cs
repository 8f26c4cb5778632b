/*
 * Wraps a single PublishedAssetAccessSettings value and exposes a fixed, type-wide Key string.
 */
using ZallaRen.ClientContract.Publish;

namespace ZallaRen.ClientContract.Settings;

public sealed record AssetAccessDefaultSettings(PublishedAssetAccessSettings Settings) : ClientContractSettings
{
    public static string Key { get; } = "AssetAccessDefaultSettings";
}
