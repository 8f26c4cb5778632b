/*
 * Keeps a browse tree built from the catalog's providers in step with the shared browser state.
 * LoadAsync awaits every provider's tree, replaces Tree with their top-level nodes and restores
 * the selection from State. Reload and RefreshSeriesList run it with different cache preferences
 * and report failures. Setting SelectedItem moves SelectedRootNode and writes the node id back
 * into State. ExpandToPath stores its running task in m_pendingExpand, and SelectPrimaryName
 * awaits that task before searching, so a select that follows an expand sees the newly opened
 * levels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Communication.EntityLocations;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel
{
    /// <summary>
    /// A browse tree: the trees named TreeName that the browse catalog's providers give, their
    /// top-level nodes as roots (Tree). The selected node is kept in State by its node id and
    /// selected again after a reload; SelectedRootNode is the root above the selection.
    /// </summary>
    public sealed class EntityBrowseViewModel : ViewModelBase, IEntityBrowseViewModel
    {
        private readonly IBrowseCatalog m_catalog;
        private readonly IErrorSink m_errorSink;
        private readonly ObservableCollection<NavigationTreeItemViewModel> m_tree = new();

        private BrowseMode m_browseMode;
        private string m_treeName = string.Empty;
        private string m_header = string.Empty;
        private ISearchContext? m_searchContext;
        private NavigationTreeItemViewModel? m_selectedRootNode;
        private NavigationTreeItemViewModel? m_selectedItem;
        private bool m_canAddWithRevisions;
        /// <summary>
        /// Starts completed so that SelectPrimaryName can await it before any ExpandToPath has run;
        /// only the most recently started expansion is kept.
        /// </summary>
        private Task m_pendingExpand = Task.CompletedTask;

        public EntityBrowseViewModel(IView<IEntityBrowseViewModel> view, IBrowseCatalog catalog, IErrorSink errorSink)
        {
            m_catalog = catalog;
            m_errorSink = errorSink;
            View = view;
            view.Model = this;
        }

        public IView<IEntityBrowseViewModel> View { get; }

        public BrowseMode BrowseMode
        {
            get => m_browseMode;
            set => UpdateProperty(ref m_browseMode, value);
        }

        public string TreeName
        {
            get => m_treeName;
            set => UpdateProperty(ref m_treeName, value);
        }

        public string Header
        {
            get => m_header;
            set => UpdateProperty(ref m_header, value);
        }

        public bool CanAddWithRevisions
        {
            get => m_canAddWithRevisions;
            set => UpdateProperty(ref m_canAddWithRevisions, value);
        }

        /// <summary>
        /// Assigned by the owner after construction; until then it is null, which is why the code
        /// reads it with null checks.
        /// </summary>
        public IEntityBrowserState State { get; set; } = null!;

        public IEntityLocationDownloader LocationDownloader { get; set; } = null!;

        /// <summary>
        /// Unless one is set, searches start from the selected node.
        /// </summary>
        public ISearchContext SearchContext
        {
            // Falls back from an explicit context to the selected item's node, then to the
            // selected root's node; with neither set nor selected it yields null.
            get => m_searchContext ?? (ISearchContext?)SelectedItem?.Node ?? SelectedRootNode?.Node!;
            set => UpdateProperty(ref m_searchContext, value);
        }

        public ObservableCollection<NavigationTreeItemViewModel> Tree => m_tree;

        public NavigationTreeItemViewModel? SelectedRootNode
        {
            get => m_selectedRootNode;
            set => UpdateProperty(ref m_selectedRootNode, value);
        }

        public NavigationTreeItemViewModel? SelectedItem
        {
            get => m_selectedItem;
            set
            {
                // The root and the saved node id change only when UpdateProperty reports a change
                // and the new item is not null, so clearing the selection leaves both as they
                // were.
                if (UpdateProperty(ref m_selectedItem, value) && value != null)
                {
                    SelectedRootNode = value.Root;
                    if (State != null)
                    {
                        State.SelectedNode = value.Node.NodeId;
                    }
                }
            }
        }

        /// <summary>
        /// Being async void, nothing can await this, so every failure must be caught and reported
        /// here.
        /// </summary>
        public async void Reload()
        {
            try
            {
                // DownloadIfExpired reuses cached trees that are still current, while
                // RefreshSeriesList passes AvoidCache to ask the providers again.
                await LoadAsync(CachePreference.DownloadIfExpired).ConfigureAwait(true);
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to load the tree '{0}'", TreeName);
            }
        }

        /// <summary>
        /// Loads the trees again from their providers, so series added or deleted show.
        /// </summary>
        public async void RefreshSeriesList()
        {
            try
            {
                await LoadAsync(CachePreference.AvoidCache).ConfigureAwait(true);
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to refresh the tree '{0}'", TreeName);
            }
        }

        /// <summary>
        /// A provider whose tree fails is reported and left out; the others still show. The node
        /// that State names is selected again when it is a loaded node, else the first root.
        /// </summary>
        public async Task LoadAsync(CachePreference cachePreference)
        {
            var trees = new List<INavigationTree>();
            // Awaits the tasks one after another in catalog order, so roots are grouped by
            // provider in that order; a null tree is skipped silently.
            foreach (var task in m_catalog.LoadTree(TreeName, null!, cachePreference, null!, default))
            {
                try
                {
                    var tree = await task.ConfigureAwait(true);
                    if (tree != null)
                    {
                        trees.Add(tree);
                    }
                }
                catch (Exception e)
                {
                    m_errorSink.ReportError(e, "Failed to load the tree '{0}'", TreeName);
                }
            }

            // The old roots stay in place until every provider has answered, so the view is not
            // left empty while loading.
            m_tree.Clear();
            foreach (var tree in trees)
            {
                foreach (var node in tree.Children)
                {
                    m_tree.Add(new NavigationTreeItemViewModel(tree, node, null));
                }
            }

            var selectedNode = State?.SelectedNode;
            // The old item belonged to the discarded roots. Clearing the field without
            // notification makes the assignment below count as a change whenever an item is found,
            // so SelectedRootNode and State are refreshed.
            m_selectedItem = null;
            // Only loaded nodes are searched. If the saved node lies under a node whose children
            // were never loaded, it is not found and the first root is selected instead.
            SelectedItem = m_tree.SelectMany(i => i.SelfAndLoadedDescendants()).FirstOrDefault(i => selectedNode != null && i.Node.NodeId == selectedNode)
                           ?? m_tree.FirstOrDefault();
            // With no roots at all, the setter ignores null, so the stale root has to be cleared
            // here.
            if (SelectedItem == null)
            {
                SelectedRootNode = null;
            }
        }

        /// <summary>
        /// Opens the path level by level, each level matched by its title, and selects the deepest
        /// node found.
        /// </summary>
        public void ExpandToPath(TreePathDefinition pathToExpand)
        {
            // The task is stored rather than awaited, and its failures surface only where
            // SelectPrimaryName awaits it.
            m_pendingExpand = ExpandToPathAsync(pathToExpand);
        }

        public async Task ExpandToPathAsync(TreePathDefinition? pathToExpand)
        {
            IEnumerable<NavigationTreeItemViewModel> level = m_tree;
            NavigationTreeItemViewModel? found = null;
            // Example: for Europe > Germany when no child of Europe is titled Germany, Europe is
            // expanded and selected and the walk stops.
            for (var definition = pathToExpand; definition != null; definition = definition.Child)
            {
                var item = level.FirstOrDefault(i => string.Equals(i.Title, definition.Description, StringComparison.OrdinalIgnoreCase));
                if (item == null)
                {
                    break;
                }
                found = item;
                // ExpandAsync reuses a child load already started through IsExpanded, so a node is
                // not loaded twice.
                level = await item.ExpandAsync().ConfigureAwait(true);
            }

            if (found != null)
            {
                SelectedItem = found;
            }
        }

        /// <summary>
        /// Once a pending ExpandToPath is done, selects the loaded node that points at the entity.
        /// </summary>
        public async void SelectPrimaryName(string primaryName)
        {
            try
            {
                // Waits even for an empty name, so a failed expansion is still reported through
                // this method's catch.
                await m_pendingExpand.ConfigureAwait(true);
                if (string.IsNullOrEmpty(primaryName))
                {
                    return;
                }
                // Entity names are compared case-insensitively, and the first match in depth-first
                // order of loaded nodes wins.
                var item = m_tree.SelectMany(i => i.SelfAndLoadedDescendants())
                    .FirstOrDefault(i => string.Equals(i.Node.EntityName, primaryName, StringComparison.OrdinalIgnoreCase));
                if (item != null)
                {
                    SelectedItem = item;
                }
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to select '{0}'", primaryName);
            }
        }
    }
}
