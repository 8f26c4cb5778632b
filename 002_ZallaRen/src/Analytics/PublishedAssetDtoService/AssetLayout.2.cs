/*
 * Wraps an asset's pages, storing an empty collection when null is passed.
 */
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class AssetLayout(Collection<AssetPage> pages)
{
    public Collection<AssetPage> Pages { get; } = pages ?? [];
}
