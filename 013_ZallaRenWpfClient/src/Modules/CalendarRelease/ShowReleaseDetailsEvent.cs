using Prism.Events;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.CalendarRelease {
	/// <summary>
	/// Asks the release calendar to show the details of a release (from a link or a context
	/// action).
	/// </summary>
	public sealed class ShowReleaseDetailsEvent : PubSubEvent<ShowReleaseEventPayload> {
	}

	public sealed class ShowReleaseEventPayload {
		/// <summary>
		/// The release's metadata (at least its primary name); <paramref name="isParentRelease"/>
		/// marks a request for the parent of the selected release.
		/// </summary>
		public ShowReleaseEventPayload(MetaAttributeCollection release, bool isParentRelease = false) {
			Release = release;
			IsParentRelease = isParentRelease;
		}

		public MetaAttributeCollection Release { get; }

		public bool IsParentRelease { get; }
	}
}
