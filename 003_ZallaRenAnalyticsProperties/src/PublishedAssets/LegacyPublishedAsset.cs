/*
 * Models an older serialized asset shape whose chart is read from the JSON property "Chart", and
 * turns that chart into a ChartResource.
 */
using ZallaRen.AnalyticsProperties.Analyses;

using System;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

public record LegacyPublishedAsset(AssetLayout Layout, AssetDocument Document, AssetInput Input, AssetInteractivity Interactivity)
{
	[JsonPropertyName("Chart")]
	public LegacyAssetChart LegacyChart { get; set; }
}

public record LegacyAssetChart(
	string Title,
	string Comment,
	AssetInteractivity Interactivity,
	string EmbeddedDocumentId,
	string DocumentId,
	DateTimeOffset DocumentLastModified,
	Guid PresentationId,
	int CachedResultVersion,
	ReadOnlyCalculationResult CachedResult)
{
	public ChartResource ToChartResource(string id, ObservableCollection<string> tags)
	{
		// Only Title and Comment carry over, along with the given id and tags. The stored
		// interactivity, document ids and cached result are not passed on, and a fixed
		// interactivity value is used instead.
		return new ChartResource(id, Title, Comment, null, tags, [], new AssetInteractivity(true, true, true, true, true, false, false), null, null);
	}
}
