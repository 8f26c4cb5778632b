using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel
{
    /// <summary>
    /// One node of a browse tree (Node) in the tree it was loaded from (TreeSource). Its children
    /// are loaded from the node when it is first expanded. It is the entity that its node points
    /// at (none for a folder).
    /// </summary>
    public sealed class NavigationTreeItemViewModel : ViewModelBase, IEntityIdentifier
    {
        private bool m_isExpanded;
        private Task? m_childrenLoading;

        public NavigationTreeItemViewModel(INavigationTree treeSource, INavigationTreeNode node, NavigationTreeItemViewModel? parent)
        {
            TreeSource = treeSource;
            Node = node;
            Parent = parent;
        }

        public INavigationTree TreeSource { get; }

        public INavigationTreeNode Node { get; }

        public NavigationTreeItemViewModel? Parent { get; }

        public NavigationTreeItemViewModel Root => Parent?.Root ?? this;

        public string Title => Node.Title;

        public string PrimaryName => Node.EntityName;

        public string EntityType => Node.EntityType;

        public ObservableCollection<NavigationTreeItemViewModel> Children { get; } = new();

        public bool IsExpanded
        {
            get => m_isExpanded;
            set
            {
                if (UpdateProperty(ref m_isExpanded, value) && value)
                {
                    m_childrenLoading ??= LoadChildrenAsync(CachePreference.DownloadIfExpired);
                }
            }
        }

        /// <summary>
        /// Replaces the children with those the node gives now; AvoidCache asks the provider again.
        /// </summary>
        public async Task LoadChildrenAsync(CachePreference cachePreference)
        {
            if (!Node.HasChildren)
            {
                return;
            }

            var nodes = await Node.LoadChildren(cachePreference, null!, CancellationToken.None).ConfigureAwait(true);
            Children.Clear();
            foreach (var child in nodes)
            {
                Children.Add(new NavigationTreeItemViewModel(TreeSource, child, this));
            }
        }

        /// <summary>
        /// Expands this item and gives its children once they are loaded.
        /// </summary>
        public async Task<ObservableCollection<NavigationTreeItemViewModel>> ExpandAsync()
        {
            await (m_childrenLoading ??= LoadChildrenAsync(CachePreference.DownloadIfExpired)).ConfigureAwait(true);
            IsExpanded = true;
            return Children;
        }

        /// <summary>
        /// This item and its loaded descendants, depth first.
        /// </summary>
        public System.Collections.Generic.IEnumerable<NavigationTreeItemViewModel> SelfAndLoadedDescendants() =>
            Enumerable.Repeat(this, 1).Concat(Children.SelectMany(c => c.SelfAndLoadedDescendants()));
    }
}
