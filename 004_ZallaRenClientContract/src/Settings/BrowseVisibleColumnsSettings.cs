/*
 * Holds visible column names; record equality compares this array by reference, not contents.
 */
namespace ZallaRen.ClientContract.Settings;

public sealed record BrowseVisibleColumnsSettings(string[] VisibleColumns) : ClientContractSettings;
