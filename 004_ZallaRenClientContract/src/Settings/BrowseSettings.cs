/*
 * Immutable record holding one category string, declaring no Key of its own.
 */
namespace ZallaRen.ClientContract.Settings;

public sealed record BrowseSettings(string Category) : ClientContractSettings;
