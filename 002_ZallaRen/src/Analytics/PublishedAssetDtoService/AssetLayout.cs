/*
 * Describes an asset as a collection of pages. Each page has a fixed id, an editable title, an
 * optional description, a page layout and its charts.
 */
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class AssetLayout
{
    public AssetLayout(Collection<AssetPage> pages)
    {
        // A null argument becomes an empty collection, so Pages is never null.
        Pages = pages ?? new Collection<AssetPage>();
    }

    public Collection<AssetPage> Pages { get; }
}

public class AssetPage
{
    public AssetPage(string id, string title, string? description, AssetPageLayout layout, Collection<ChartResource> charts)
    {
        Id = id;
        Title = title;
        Description = description;
        Layout = layout;
        Charts = charts;
    }

    public string Id { get; }

    public string Title { get; set; }

    public string? Description { get; set; }

    public AssetPageLayout Layout { get; set; }

    public Collection<ChartResource> Charts { get; }
}
