/*
 * Update states of a release event; None is the zero and default value.
 */
namespace ZallaRen.WpfClient.Modules.CalendarRelease {
	public enum ReleaseEventStatus {
		None,
		Late,
		PartiallyUpdated,
		Updated
	}
}
