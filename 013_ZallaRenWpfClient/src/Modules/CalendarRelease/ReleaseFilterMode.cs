/*
 * Picks whether releases are narrowed by filters or by regions; Filters is the default.
 */
namespace ZallaRen.WpfClient.Modules.CalendarRelease {
	public enum ReleaseFilterMode {
		Filters,
		Regions
	}
}
