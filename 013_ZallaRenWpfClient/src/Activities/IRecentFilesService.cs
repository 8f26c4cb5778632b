/*
 * Records opened files and exposes the recent list as pinnable entries with descriptions for
 * display.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Activities {

	public interface IRecentFilesService {

		void Add(IReadOnlyCollection<Mri> files);

		IEnumerable<ValueDescription<PinnableMri>> RecentFiles { get; }
	}
}
