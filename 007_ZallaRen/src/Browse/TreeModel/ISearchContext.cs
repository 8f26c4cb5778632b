using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;

namespace ZallaRen.Browse.TreeModel
{
    /// <summary>
    /// An interface providing basic search criteria information, implemented
    /// by the tree node
    /// </summary>
	public interface ISearchContext
	{
		/// <summary>
		/// Identifies the provider that owns the node, so a search can be sent to the right source.
		/// </summary>
		string ProviderPrefix { get; }

        /// <summary>
        /// The entity type that a search from this context is limited to.
        /// </summary>
        string SearchEntityType { get; }
	}

    public interface INavigationTreeNode : ISearchContext
    {
		/// <summary>
		/// The title of this node, if available. 
		/// </summary>
		string Title { get; }

        /// <summary>
        /// The titles of this node, if available. 
        /// </summary>
        Common.Translations.StringWithTranslation Titles { get; }


		/// <summary>
		/// The name of the entity pointed to by this node, if available. 
		/// </summary>
		string EntityName { get; }

		/// <summary>
		/// The type of entity pointed to by this node, if available. 
		/// </summary>
		string EntityType { get; }

		/// <summary>
		/// @true if this node has children. 
		/// </summary>
		bool HasChildren { get; }

		/// <summary>
		/// Load the children of this node. 
		/// </summary>
		/// <param name="cachePreference">cache preference for the download</param>
		/// <param name="requestContext"><see cref="WebRequestContext"/> to use by underlying connection instead of using default values 
		///  These temporary values are used by background download only to avoid unexpected update when backgroudn download is initated by user</param> 
		/// <param name="cancellationToken">A cancellation token to allow the download to be cancelled. May be null.</param>
		/// <returns>the child nodes. </returns>
		System.Threading.Tasks.Task<IReadOnlyCollection<INavigationTreeNode>> LoadChildren(
            CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);

        /// <summary>
        /// The identifier of this node, at least unique to this node, and ideally
        /// unique within the tree. 
        /// Can be used if need to reference node even if has no linked entity
        /// </summary>
        string NodeId { get; }

        /// <summary>
        /// @true when entity search result needs
        /// to include discontinued series in search result
        /// set at tree in inported XML - via EntityMask class
        /// </summary>
        bool AlwaysIncludeDiscontinuedSeries { get; }

        /// <summary>
        /// Both values are nullable, so null means the node does not specify a value, which is
        /// different from false or a default level.
        /// </summary>
        ShareLevel? ShareLevel { get; }
        /// <summary>
        /// Null means no region filtering setting is given for this node.
        /// </summary>
        bool? IsRegionFilteringAllowed { get; }

        /// <summary>
        /// @true when entity search is allowed
        /// </summary>
        bool HasEntities { get; }

        /// <summary>
        /// @true when entity group search is allowed
        /// </summary>
        bool HasGroups { get; }

        /// <summary>
        /// search available groups - by genre, industrySector
        /// </summary>
        Task<GroupResult> LoadGroups(ISearchFilter searchFilter, CachePreference cachePreference,
            CancellationToken cancellationToken);

        /// <summary>
        /// series groupby chosen eg genre, industry sector, currency
        /// </summary>
        string GroupQueryResultBy { get; }
        /// <summary>
        /// Title used for entities whose value for the GroupQueryResultBy attribute is empty.
        /// </summary>
        string UnspecifiedGroupDescription { get; }

        /// <summary>
        /// @true if result search filtering is applicable
        /// this controls whether search filters dialog is shown
        /// search filtering currently only present on online datasources
        /// </summary>
        bool SupportSearch { get; }

        /// <summary>
        /// placeholder text shown in search field
        /// </summary>
        string SearchCueBanner { get; }

        /// <summary>
        /// constructs a GroupResult object from this node's GroupQueryResultBy query result and provided parameters
        /// </summary>
        Task<GroupResult> LoadGroups(string entityName, ISearchFilter searchFilter, CachePreference cachePreference,
            CancellationToken cancellationToken);
    }


	/// <summary>
	/// Root of a loaded tree; Children holds the top-level nodes and ProviderPrefix ties the tree
	/// back to its provider.
	/// </summary>
	public interface INavigationTree
	{
		/// <summary>
		/// The identifier of this tree. 
		/// </summary>
		int Identity { get; }

		/// <summary>
		/// Obtain the children of this tree. 
		/// </summary>
		IReadOnlyCollection<INavigationTreeNode> Children { get; }
        
		/// <summary>
		/// The identifier of the provider. 
		/// </summary>
		string ProviderPrefix { get; }
	}

    /// <summary>
    /// A grouping of entities inside a tree; ListEntities returns batches as lists rather than one
    /// flat sequence.
    /// </summary>
    public interface INavigationTreeGroup
    {
        /// <summary>
        /// A value indicating if this group contains other groups
        /// </summary>
        bool HasGroups { get; }
        /// <summary>
        /// The group name
        /// </summary>
        string Title { get; }
        /// <summary>
        /// The group names in various languages
        /// </summary>
        Common.Translations.StringWithTranslation Titles { get; }

        /// <summary>
        /// Each enumerated list is a separate batch of entities, so consumers must flatten the
        /// lists when they need every entity.
        /// </summary>
        IEnumerable<IList<INavigationTreeEntity>> ListEntities();
    }
}
