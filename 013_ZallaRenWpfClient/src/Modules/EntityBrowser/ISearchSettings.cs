/*
 * Search options for discontinued series and for frequency, plus a check for whether any search
 * filter is active.
 */
using System;

namespace ZallaRen.WpfClient.Modules.EntityBrowser {
	public interface ISearchSettings {
		Boolean IncludeDiscontinuedSeries { get; set; }

		String FrequencyFilter { get; set; }

		Boolean IsAnySearchFilterActive();
	}
}
