/*
 * Builds a navigation tree from nested XML elements. Loading a node's element creates one resolved
 * child node per child element, sets its parent to this node and loads it through the same method,
 * so the whole subtree exists once the root's element has been read. Child lists are then served
 * from memory. Entities are fetched on demand by a single search for the raw query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Search;

namespace ZallaRen.Providers.DefaultDatabase
{
    /// <summary>
    /// A node of the database's tree with its child nodes nested in its element, in the server's
    /// order; a node that names a series (EntityName, EntityType) is a leaf. The entities under a
    /// node that allows them (HasEntities) are what the server's search finds for the query.
    /// </summary>
    public sealed class NavigationTreeNode : NavigationTreeNodeBase
    {
        public static readonly XNamespace Namespace = "http://schemas.vendor.example/2009/navigation/tree";

        private readonly ISearchResultLoader m_searchResultLoader;
        private INavigationTreeNode[]? m_children;

        public NavigationTreeNode(IResolver resolver, ISearchResultLoader searchResultLoader) : base(resolver)
        {
            m_searchResultLoader = searchResultLoader;
        }

        public override string ProviderPrefix => DefaultSeriesProvider.Prefix;

        public override Task<IReadOnlyCollection<INavigationTreeNode>> LoadChildren(CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // The children come only from LoadFromXml, so calling this before the node's XML has
            // been loaded throws. The cache preference, request context and token are not used.
            if (m_children == null)
            {
                throw new InvalidOperationException("Child nodes have not been loaded");
            }

            return Task.FromResult<IReadOnlyCollection<INavigationTreeNode>>(m_children);
        }

        protected override async Task<IEnumerable<IEntity>> LoadEntitiesOverride(string rawQuery, ISearchFilter filter, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // A node that does not allow entities returns an empty sequence without searching.
            if (!HasEntities)
            {
                return Enumerable.Empty<IEntity>();
            }

            // Discontinued series are included when this node always includes them or the filter
            // asks for them. A null filter passes a null frequency filter and leaves inclusion to
            // AlwaysIncludeDiscontinuedSeries. Only one query is sent, so Single expects exactly
            // one result back.
            var results = await m_searchResultLoader.SearchAsync(new[] { rawQuery }, filter?.FrequencyFilter, AlwaysIncludeDiscontinuedSeries || filter?.IncludeDiscontinuedSeries == true,
                cachePreference, cancellationToken).ConfigureAwait(false);
            return results.Single().Result();
        }

        protected override void LoadFromXml(XElement element)
        {
            // Child elements are loaded through this same method, so an unexpected element name
            // anywhere in the subtree throws.
            if (element.Name != Namespace + "Node")
            {
                throw new ArgumentOutOfRangeException(nameof(element), element.Name, "Unexpected element.");
            }

            m_children = element.Elements()
                .Select(child =>
                {
                    var node = Resolver.Resolve<NavigationTreeNode>();
                    node.Parent = this;
                    ((IXmlLoadSave)node).LoadFromXml(child);
                    return (INavigationTreeNode)node;
                })
                .ToArray();
            // An element without child elements leaves an empty array, not null, so LoadChildren
            // then returns an empty collection instead of throwing.
            HasChildren = m_children.Length != 0;
        }
    }
}
