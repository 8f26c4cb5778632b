/*
 * Release categories to select: None is -1, so All is 0 and the default, Economic is 1 and Company
 * is 2.
 */
namespace ZallaRen.WpfClient.Modules.CalendarRelease {
	public enum ReleaseSelectionType {
		None = -1,
		All,
		Economic,
		Company,
	}

}
