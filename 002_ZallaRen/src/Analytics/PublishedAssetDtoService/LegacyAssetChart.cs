using System;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

/// <summary>The serialized chart data inside an <see cref="PublishedAssetDocumentPageWithData"/>.</summary>
public record LegacyAssetChart(
    string Title,
    string Comment,
    AssetInteractivity Interactivity,
    string EmbeddedDocumentId,
    string DocumentId,
    DateTimeOffset DocumentLastModified,
    Guid PresentationId,
    int CachedResultVersion,
    ReadOnlyCalculationResult CachedResult);
