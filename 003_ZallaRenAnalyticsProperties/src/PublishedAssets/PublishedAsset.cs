/*
 * Observable asset whose layout and interactivity are plain properties, while PublisherEmail
 * raises change notifications via toolkit-generated code.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

public partial class PublishedAsset(AssetLayout layout, AssetInteractivity interactivity) : ObservableObject
{
	public AssetLayout Layout { get; set; } = layout;

	public AssetInteractivity Interactivity { get; set; } = interactivity;

	[ObservableProperty]
	public partial string PublisherEmail { get; set; }
}
