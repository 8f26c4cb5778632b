/*
 * Holds author, company and email strings, with a fixed Key shared by every instance.
 */
using System.Diagnostics.Tracing;

namespace ZallaRen.ClientContract.Settings;

public sealed record AssetAuthorSettings(string Author, string Company, string Email) : ClientContractSettings
{
    public static string Key { get; } = "AvaloniaAssetLastAuthor";
}
