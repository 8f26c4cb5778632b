/*
 * Keeps the browse tree's expanded state and the activity's maximized flag as opposites, with
 * IBrowseActivityState holding the stored value. The constructor derives IsMaximized from
 * State.ShowBrowseTree, and a change to IsMaximized writes the inverse back through IsExpanded.
 * The setter's equality check stops the two from feeding each other endlessly. Assigning
 * RegionManager stores the tree name of the active browser view on each change, and ExpandTree
 * events activate the selectseries view and navigate it to the given root.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

using Prism.Regions;

namespace Belnetor.MainApp.Modules.BrowseActivity.ViewModels
{
    public class BrowseActivityViewModel : ViewModel<IView<BrowseActivityViewModel>>, IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>
    {
        public ExtendedHeader HeaderInfo { get; } = new ExtendedHeader
        {
            Title = "Browse",
            ToolTip = "Browse and view data",
            IconicBrushId = "BrowseIconicBrush"
        };

        [SuppressMessage("CodeQuality", "IDE0052:Remove unread private members", Justification = "Need to keep a reference to this object or eventhandling might break")]
        private readonly Activities.IActivityManager m_activityManager;
        private IRegionManager m_regionManager;

        public BrowseActivityViewModel(IView<BrowseActivityViewModel> view, Belnetor.MainApp.Activities.IActivityManager activityManager, IActivity activity, IBrowseActivityState state, Prism.Events.IEventAggregator eventAggregator)
            : base(view)
        {
            m_activityManager = activityManager;
            Activity = activity;
            State = state;
            view.Model = this;

            Activity.IsMaximized = !State.ShowBrowseTree;
            ((ActivityBase)activity).PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(IActivity.IsMaximized))
                {
                    IsExpanded = !activity.IsMaximized;
                }
            };

            eventAggregator.GetEvent<ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel.ExpandTreeEvent>().Subscribe(HandleExpandTree);
        }

        public IRegionManager RegionManager
        {
            get => m_regionManager;
            // Requires a Browsers region. Only the first active view is inspected, and views that
            // are not entity browsers are ignored.
            set
            {
                m_regionManager = value;

                // Hook up saving browse mode on change
                m_regionManager.Regions["Browsers"].ActiveViews.CollectionChanged += (sender, e) =>
                {
                    var view = ((sender as IViewsCollection)?.FirstOrDefault()) as IView<ZallaRen.WpfClient.Modules.EntityBrowser.IEntityBrowseViewModel>;

                    if (view != null)
                    {
                        State.ActiveTree = view.Model.TreeName;
                    }
                };
            }
        }

        /// <summary>
        /// Payloads without a root are ignored, as are events while Analytics is current. This
        /// relies on RegionManager having been assigned before the event arrives.
        /// </summary>
        private void HandleExpandTree(ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel.ExpandTreePayload? obj)
        {
            if (obj?.Root == null)
            {
                return;
            }

            if (m_activityManager.Current?.Name == "Analytics")
            {
                return;
            }

            IsExpanded = true;

            // SelectSeries is the current default view registered in module
            var selectSeriesView = RegionManager.Regions["Browsers"]
                .GetView("selectseries") as IView<ZallaRen.WpfClient.Modules.EntityBrowser.IEntityBrowseViewModel>;

            // If the selectseries view is not registered, the tree is still expanded but nothing
            // is navigated.
            if (selectSeriesView != null)
            {
                RegionManager.Regions["Browsers"].Activate(selectSeriesView);
                var viewModel = selectSeriesView.Model;

                viewModel?.ExpandToPath(obj.Root);
                viewModel?.SelectPrimaryName(obj.PrimaryName);
            }
        }

        public IActivity Activity { get; }

        public object? MainMenu => null;

        public object? ToolBar => null;

        public IBrowseActivityState State { get; }

        public bool IsExpanded
        {
            get => State.ShowBrowseTree;
            set
            {
                // Writing only on a real change breaks the loop with the activity's
                // PropertyChanged handler and avoids needless notifications.
                if (State.ShowBrowseTree != value)
                {
                    State.ShowBrowseTree = value;
                    Activity.IsMaximized = !value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
