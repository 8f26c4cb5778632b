/*
 * Declares bulk loading of list properties, by name or by path, and of provider source ids by
 * name, each call taking a cache preference and a cancellation token.
 */
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Lists
{
    public interface IMyListCatalog
	{
		Task<IEnumerable<DownloadResult<IListProperties>>> LoadLists(IEnumerable<string> names, CachePreference cachePreference, CancellationToken cancellationToken);
		/// <summary>
		/// Same as the name overload, but the lists are identified by paths.
		/// </summary>
		Task<IEnumerable<DownloadResult<IListProperties>>> LoadLists(IEnumerable<Mri> paths, CachePreference cachePreference, CancellationToken cancellationToken);
		Task<IEnumerable<ProviderSourceIdResult>> LoadSourceIds(IEnumerable<string> names, CachePreference cachePreference, CancellationToken cancellationToken);
	}
}
