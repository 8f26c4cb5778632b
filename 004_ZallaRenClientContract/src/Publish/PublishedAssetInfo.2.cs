using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace ZallaRen.ClientContract.Publish;

/// <summary>
/// All data for an asset that can be published.
/// </summary>
/// <param name="Path"></param>
/// <param name="Title"></param>
/// <param name="Description"></param>
/// <param name="Author"></param>
/// <param name="Tags"></param>
/// <param name="AccessSettings"></param>
/// <param name="LastUpdated"></param>
/// <param name="Asset"></param>
/// <param name="IsDraft"></param>
public partial class PublishedAssetInfo(Mri path, 
	string title, 
	string description, 
	string author,
	ObservableCollection<string> tags, 
	DateTimeOffset lastUpdated, 
	PublishedAsset asset, 
	bool isDraft,
	PublishedAssetAccessSettings accessSettings) : ObservableValidator
{
	public Mri Path { get; } = path;

	/// <summary>
	/// Required also rejects empty or whitespace-only text, because AllowEmptyStrings is left
	/// false.
	/// </summary>
	[Required(ErrorMessage = "The Title is required.")]
	[ObservableProperty]
	public partial string? Title { get; set; } = title;

	[ObservableProperty]
	public partial string? Description { get; set; } = description;

	[Required(ErrorMessage = "The Author is required.")]
	[ObservableProperty]
	public partial string? Author { get; set; } = author;

	/// <summary>
	/// Not set by the constructor, so a new instance starts with Company null and fails this
	/// Required check until it is assigned.
	/// </summary>
	[Required(ErrorMessage ="The Organization / Team Name is required.")]
	[ObservableProperty]
	public partial string? Company { get; set; }

	/// <summary>
	/// Get-only; bindings follow the collection's own change events, and its contents are edited in
	/// place.
	/// </summary>
	public ObservableCollection<string> Tags { get; } = tags;

	public PublishedAssetAccessSettings AccessSettings { get; } = accessSettings;

	public DateTimeOffset LastUpdated { get; } = lastUpdated;
	public PublishedAsset Asset { get; } = asset;

	/// <summary>
	/// Indicates whether the asset is a published or a draft.
	/// </summary>
	public bool IsDraft { get; } = isDraft;

	/// <summary>
	/// Not set by the constructor and raises no change notification when assigned.
	/// </summary>
	public Mri PathWithoutId { get; set; }

	/// <summary>
	/// Gets or sets a representation of the path in human readable form. 
	/// If this is not null, it should be used in the user interface instead of the path.
	/// </summary>
	[ObservableProperty]
	public partial string? FormattedPath { get; set; }
}
