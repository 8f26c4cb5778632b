using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Browse.TreeModel
{
	/// <summary>
	/// Represents a tree of entities that can be browsed. 
	/// </summary>
	public interface IBrowseProvider
	{
        /// <summary>
        /// Downloads or loads the specified dynamic tree from cache it and deserializes it. 
        /// The result is then parsed into a tree structure.   
        /// </summary>
        /// <param name="name">the name of the dynamic tree to load. </param>
        /// <param name="cachePreference">Specifies the cache behaviour</param>
        Task<INavigationTree> LoadTree(string name, CachePreference cachePreference);

        /// <summary>
        /// Downloads or loads the specified dynamic tree from cache and deserializes it, allowing to override default connector and
        /// cancellation token behaviour. The result is then parsed into a tree structure.   
        /// </summary>
        /// <param name="name">the name of the dynamic tree to load. </param>
        /// <param name="cachePreference">Specifies the cache behaviour</param>
        /// <param name="requestContext"><see cref="WebRequestContext"/> to use by underlying connection instead of using default values 
        ///  These temporary values are used by background download only to avoid unexpected update when backgroudn download is initated by user</param>
        /// <param name="cancellationToken">A cancellation token. </param>
        /// <returns>the deserialized tree. </returns>
        Task<INavigationTree> LoadTree(string name, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);

		/// <summary>
		/// Search this tree collection. 
		/// </summary>
		/// <param name="context">optional search context providing information and filters on where the search 
		/// should originate in the tree.</param>
		/// <param name="query">The text to search for. </param>
		/// <param name="cancellationToken">A cancellation token. May be null.</param>
		/// <param name="searchFilter">This is the search entity type, which may be 'any' which means anything</param>
		/// <returns>list of nodes to the entity that the text was found on. </returns>
		Task<IReadOnlyCollection<IEntity>> Search(ISearchContext context, string query, ISearchFilter searchFilter, CancellationToken cancellationToken);

        /// <summary>
        /// A description of the source of this entity tree or the name of containing file or service, and whether it is optional to load. 
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Indicates if the data is read only
        /// <c>true</c> if data is read only, and therefore data should be cached, identified 
        /// from tree prefix
        /// <c>false</c> otherwise.
        /// </summary>
        Task<bool> IsReadOnly();

        /// <summary>
        /// @true if this provider supports search filtering. 
        /// this is used to ignore search filtering on providers
        /// that don't support it and hence hides the search filter
        /// when the provider isn't searched.
        /// 
        /// </summary>
        bool SupportsSearchFiltering { get; }

        /// <summary>
        /// @true if supported, this is used for example for a local
        /// database search to specify that search needs to 
        /// use contect to query local tree inample node only 
        /// 
        /// </summary>
        bool SupportsBrowseContext { get; }

        /// <summary>
        /// @true if supported, this is used for example to remove
        /// manual refresh button as it is not supported by provider
        /// 
        /// </summary>
        bool AllowManualRefresh { get; }

        /// <summary>
        /// Clear any caching of the node tree if allowed by this provider 
        /// even if no in-memory cache of BacsTree exists 
        /// </summary>
        Task ClearCache();
    }

    /// <summary>
    /// Adds entity filtering to a search context; the three strings are kept separate so a filter,
    /// its query and its schemas can be supplied independently.
    /// </summary>
    public interface IDefaultSearchContext : ISearchContext
    {
        string SearchEntityFilter { get; }
        string SearchEntityFilterQuery { get; }
        string SearchEntityFilterSchemas { get; }
    }
}
