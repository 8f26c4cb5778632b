namespace ZallaRen.Common.Dtos;

/// <summary>
/// The filters of a search among published assets below a folder (the storage repository's and the
/// file service's AssetSearch). Nothing sets or reads a filter yet, so it has no members.
/// </summary>
public sealed record AssetFilters;
