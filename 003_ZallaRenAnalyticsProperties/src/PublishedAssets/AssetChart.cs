using System;
using ZallaRen.AnalyticsProperties.Analyses;

#pragma warning disable IDE0055

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

/// <summary>
/// Contains data related to a chart asset.
/// </summary>
/// <param name="Comment">The comment to display with this asset.</param>
/// <param name="Interactivity">The user interactivity type.</param>
/// <param name="EmbeddedDocumentId">The document referenced by this asset.</param>
/// <param name="DocumentId">The document the embedded document comes from.</param>
/// <param name="DocumentLastModified">The last modified time of the embedded document.</param>
/// <param name="PresentationId">The presentation ID of the embedded document.</param>
/// <param name="CachedResultVersion">The version of the cached result.</param>
/// <param name="CachedResult">The cached result.</param>
public record class AssetChart (
    string Comment,
    AssetInteractivity Interactivity,
    string EmbeddedDocumentId,
    string DocumentId,
    DateTimeOffset DocumentLastModified,
    Guid PresentationId,
    int CachedResultVersion,
    ReadOnlyCalculationResult CachedResult);
