namespace ZallaRen.Common.Dtos;

/// <summary>
/// The query for the published assets that the user can see or has worked on (the storage
/// provider's GetAssets and the file service's asset lists). Nothing sets or reads a query yet, so
/// it has no members.
/// </summary>
public sealed record AssetSearchQuery;
