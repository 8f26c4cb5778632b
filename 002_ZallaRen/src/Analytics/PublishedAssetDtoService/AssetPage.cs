/*
 * Describes one page of an asset layout: a fixed id, an editable title, description and layout,
 * and the page's chart collection, which is stored exactly as passed.
 */
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class AssetPage(
    string id,
    string title,
    string description,
    AssetPageLayout layout,
    Collection<ChartResource> charts)
{
    public string Id { get; } = id;
    public string Title { get; set; } = title;
    public string Description { get; set; } = description;
    public AssetPageLayout Layout { get; set; } = layout;
    public Collection<ChartResource> Charts { get; } = charts;
}
