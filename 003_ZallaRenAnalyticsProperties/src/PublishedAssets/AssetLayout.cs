/*
 * Holds an asset layout's observable page collection; a null argument is replaced by an empty one.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using System.Collections.ObjectModel;

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

public class AssetLayout : ObservableObject
{
	public AssetLayout(ObservableCollection<AssetPage> pages)
	{
		Pages = pages ?? [];
	}

	public ObservableCollection<AssetPage> Pages { get; }
}
