/*
 * Remembers the default region filter and the last filter that was reported as not found.
 */
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.EntityBrowser {
	public interface IEntityBrowseRegionFilterState {

		Mri DefaultFilter { get; set; }

		Mri LastReportedNotFound { get; set; }

	}
}
