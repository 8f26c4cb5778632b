/*
 * A tree node whose children are all parsed up front from a 'Node' element in the tree namespace
 * and whose entities come from a central-database search. LoadFromXml resolves a node type for
 * each child element name, links that node to this parent, lets it load its own XML and finally
 * sorts the children by title. LoadChildren only returns that array, so LoadFromXml must run
 * first. Searches go to the search result loader along with the filter's frequency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public class NavigationTreeNestedNode : NavigationTreeNodeBase
    {
        private readonly ICentralDatabaseSearchResultLoader m_searchResultLoader;
        /// <summary>
        /// Null until LoadFromXml runs, and afterwards a sorted, possibly empty array.
        /// </summary>
        private INavigationTreeNode[] m_children;

        public static readonly XNamespace Namespace = "http://schemas.vendor.example/2009/navigation/tree";
        private static readonly NodeComparer TreeComparer = new NodeComparer();

        public NavigationTreeNestedNode(IResolver resolver, ICentralDatabaseSearchResultLoader searchResultLoader) : base(resolver)
        {
            m_searchResultLoader = searchResultLoader;
        }

        public sealed override Task<IReadOnlyCollection<INavigationTreeNode>> LoadChildren(CachePreference cachePreference,
            WebRequestContext? requestContext, CancellationToken cancellationToken)
        {
            if (m_children == null)
                throw new InvalidOperationException("Child nodes have not been loaded");
            return Task.FromResult<IReadOnlyCollection<INavigationTreeNode>>(m_children);
        }

        public override string ProviderPrefix => "mb";

        private NavigationTreeNodeBase CreateChildNode(string name)
        {
            return Resolver.Resolve<NavigationTreeNodeBase>("CentralDatabaseSeriesProvider" + name);
        }

        protected override Task<IEnumerable<IEntity>> LoadEntitiesOverride(string rawQuery, ISearchFilter filter,
            CachePreference cachePreference,
            CancellationToken cancellationToken)
        {
            // A node without entities skips the search and returns an empty sequence.
            if (!HasEntities)
                return Task.FromResult(Enumerable.Empty<IEntity>());

            // A null filter means no frequency restriction is passed to the search.
            SeriesCalendarFrequency? frequency = null;
            if (filter != null)
                frequency = filter.FrequencyFilter;
            
            return m_searchResultLoader.Search(rawQuery, frequency, cachePreference, cancellationToken);
        }

        protected override void LoadFromXml(XElement element)
        {
            if (element.Name != Namespace + "Node")
                throw new ArgumentOutOfRangeException(nameof(element), element.Name, "Unexpected element.");

            m_children = element.Elements()
                .Select(child =>
                {
                    var childNode = CreateChildNode(child.Name.LocalName);
                    // Parent is set before the child loads its XML, so the parent link is already
                    // in place while the child loads.
                    childNode.Parent = this;
                    ((IXmlLoadSave)childNode).LoadFromXml(child);
                    return (INavigationTreeNode)childNode;
                })
                .ToArray();

            // An element with no child elements gives an empty array, and HasChildren is then
            // false.
            Array.Sort(m_children, TreeComparer);
            HasChildren = m_children.Length != 0;
        }


        private sealed class NodeComparer : Comparer<INavigationTreeNode>
        {
            public override int Compare(INavigationTreeNode? x, INavigationTreeNode? y)
            {
                return StringNumericComparer.Default.Compare(x?.Title, y?.Title);
            }
        }
    }
}
