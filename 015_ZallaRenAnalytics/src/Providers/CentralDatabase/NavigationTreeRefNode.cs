/*
 * Represents a tree node that points at another navigation tree by file name and loads that tree's
 * children only when asked. LoadFromXml reads the file name from a NodeRef element and marks the
 * node as having children. LoadChildren then downloads the named tree through the tree loader,
 * sorts the children by title and links each one back to this node as its parent. Searches skip
 * the tree entirely and go to the search-result loader, with the filter's frequency if a filter is
 * given. LoadFromXml must run before LoadChildren, because the tree name it sets is the only state
 * the two share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

using ZallaRen.Browse.TreeModel;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;


namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public class NavigationTreeRefNode : NavigationTreeNodeBase
        {
        /// <summary>
        /// LoadFromXml accepts only a NodeRef element in this XML namespace and rejects a NodeRef
        /// in any other namespace.
        /// </summary>
        private static readonly XNamespace Namespace = "http://schemas.garderen.eu/2009/navigation/tree";

        private readonly ICentralDatabaseTreeLoader m_treeLoader;
        private readonly ICentralDatabaseSearchResultLoader m_searchResultLoader;

        private string m_treeName;

        public NavigationTreeRefNode(
            IResolver resolver,
            ICentralDatabaseTreeLoader treeLoader,
            ICentralDatabaseSearchResultLoader searchResultLoader)
            : base(resolver)
        {
            m_treeLoader = treeLoader;
            m_searchResultLoader = searchResultLoader;
        }

        protected override Task<IEnumerable<IEntity>> LoadEntitiesOverride(
            string rawQuery,
            ISearchFilter filter,
            CachePreference cachePreference,
            CancellationToken cancellationToken)
        {
            // A null filter leaves the frequency unset, so the search runs with no fixed
            // frequency.
            var fixedFrequency = default(SeriesCalendarFrequency?);

            if (filter != null)
            {
                fixedFrequency = filter.FrequencyFilter;
            }

            return m_searchResultLoader.Search(rawQuery, fixedFrequency, cachePreference, cancellationToken);
        }

        public override string ProviderPrefix => "mb";

        /// <summary>
        /// A continuation on the default scheduler unwraps the download. A faulted download is
        /// rethrown as a DownloadException naming the tree. A canceled download throws when Result
        /// is read.
        /// </summary>
        private Task<IEnumerable<INavigationTreeNode>> LoadChildrenOverride(
            string treeName,
            CachePreference cachePreference,
            WebRequestContext requestContext,
            CancellationToken cancellationToken)
        {
            return m_treeLoader
                .DownloadTree(treeName, cachePreference, requestContext, cancellationToken)
                .ContinueWith(
                    t =>
                    {
                        if (t.IsFaulted)
                        {
                            throw new DownloadException("Failed to download tree: " + treeName, t.Exception);
                        }

                        return (IEnumerable<INavigationTreeNode>)t.Result.Children;
                    },
                    TaskScheduler.Default);
        }

        public sealed override async Task<IReadOnlyCollection<INavigationTreeNode>> LoadChildren(
            CachePreference cachePreference,
            WebRequestContext requestContext,
            CancellationToken cancellationToken)
        {
            // The name stays null until LoadFromXml reads a File attribute, so this throws if
            // LoadFromXml was never called or the element had no such attribute.
            if (m_treeName == null)
            {
                throw new InvalidOperationException("m_treeName");
            }

            // ConfigureAwait(false) lets the rest of the method run on any thread. Copying into a
            // List is what makes the in-place sort possible.
            var children = (await LoadChildrenOverride(m_treeName, cachePreference, requestContext, cancellationToken)
                .ConfigureAwait(false))
                .ToList();

            children.Sort(new NodeComparer());

            // Only children derived from NavigationTreeNodeBase get their Parent set; other
            // INavigationTreeNode implementations are returned unlinked.
            foreach (var node in children)
            {
                var nodeBase = node as NavigationTreeNodeBase;

                if (nodeBase != null)
                {
                    nodeBase.Parent = this;
                }
            }

            return children;
        }

        /// <summary>
        /// Compares two <see cref="INavigationTreeNode"/> by their <see cref="INavigationTreeNode.Title"/>, with numbers sorted naturally.
        /// </summary>
        private sealed class NodeComparer
            : Comparer<INavigationTreeNode>
        {
            public override int Compare(
                INavigationTreeNode x,
                INavigationTreeNode y)
            {
                // Note: Naturally sorted
                return StringNumericComparer.Default.Compare(
                    x?.Title,
                    y?.Title);
            }
        }

        protected override void LoadFromXml(XElement element)
        {
            if (element.Name != Namespace + "NodeRef")
            {
                throw new ArgumentOutOfRangeException(nameof(element), element.Name, "Unexpected element.");
            }

            m_treeName = (string)element.Attribute("File");

            // We assume all nodes do have children.
            HasChildren = true;
        }
    }
}
