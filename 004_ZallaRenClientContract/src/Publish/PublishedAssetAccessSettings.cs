/*
 * Holds an asset's publish access choices; IsPublic and IsInternal notify bound views on change,
 * while the list and HasInvitees do not.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace ZallaRen.ClientContract.Publish;

/// <summary>
/// Asset access settings for publishing.
/// </summary>
/// <param name="AccessLists"></param>
/// <param name="HasInvitees"></param>
public partial class PublishedAssetAccessSettings(bool isPublic, bool isInternal, ObservableCollection<Guid> accessLists, bool hasInvitees) : ObservableObject
{
	/// <summary>
	/// The source generator supplies a setter that raises PropertyChanged.
	/// </summary>
	[ObservableProperty]
	public partial bool IsPublic { get; set; } = isPublic;

	[ObservableProperty]
	public partial bool IsInternal { get; set; } = isInternal;

	/// <summary>
	/// Keeps the caller's collection instance, so edits are made in place and raise its own
	/// collection events.
	/// </summary>
	public ObservableCollection<Guid> AccessLists { get; } = accessLists;
	/// <summary>
	/// Setting this raises no PropertyChanged notification.
	/// </summary>
	public bool HasInvitees { get; set; } = hasInvitees;
}
