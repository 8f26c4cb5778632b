/*
 * View model for the watchlist activity that exposes the repository tree from
 * IWatchlistRepositoryService. The constructor starts a non-forced load and RefreshCommand starts
 * a forced one. Both await the service and then replace Repositories with a fresh snapshot,
 * raising PropertyChanged so the bound view updates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Watchlist;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity.ViewModels
{
    /// <summary>
    /// The watchlist activity: the user's watchlists with their folders and items, loaded when the
    /// activity starts and again on refresh.
    /// </summary>
    public sealed class WatchlistActivityViewModel : ViewModel<IView<WatchlistActivityViewModel>>, IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>
    {
        private readonly IWatchlistRepositoryService m_repositoryService;
        /// <summary>
        /// Starts empty so the view binds to an empty list before the first load finishes.
        /// </summary>
        private IReadOnlyList<WatchlistFolderViewModel> m_repositories = new List<WatchlistFolderViewModel>();

        public WatchlistActivityViewModel(IView<WatchlistActivityViewModel> view, IActivity activity, IWatchlistRepositoryService repositoryService)
            : base(view)
        {
            Activity = activity;
            m_repositoryService = repositoryService;
            RefreshCommand = new DelegateCommand(() => Load(true));
            // Load is async void and returns at its first await, so the view model is assigned to
            // the view before the repositories arrive.
            Load(false);
            view.Model = this;
        }

        public ExtendedHeader HeaderInfo { get; } = new ExtendedHeader { Title = "Watchlist", ToolTip = "Documents whose series you watch, and their updates.", IconicBrushId = "WatchlistIconicBrush" };

        public IActivity Activity { get; }

        /// <summary>
        /// Returns null for the menu and toolbar.
        /// </summary>
        public object MainMenu => null;

        public object ToolBar => null;

        public ICommand RefreshCommand { get; }

        public IReadOnlyList<WatchlistFolderViewModel> Repositories
        {
            get => m_repositories;
            private set
            {
                m_repositories = value;
                OnPropertyChanged(nameof(Repositories));
            }
        }

        /// <summary>
        /// Async void: any failure, including one from GetRepositories, is only written to debug
        /// output and leaves the previous Repositories in place.
        /// </summary>
        private async void Load(bool forceRefresh)
        {
            try
            {
                if (forceRefresh)
                {
                    // ConfigureAwait(true) resumes on the captured context, so Repositories is set
                    // and PropertyChanged raised there.
                    await m_repositoryService.ReloadAsTask().ConfigureAwait(true);
                }
                else
                {
                    await m_repositoryService.EnsureLoaded().ConfigureAwait(true);
                }
                // After either await the source's listing task has completed, so GetRepositories
                // returns the watchlists rather than an empty result.
                Repositories = m_repositoryService.GetRepositories().ToList();
            }
            catch (System.Exception e)
            {
                DebugOutput.WriteExceptionInformation(e);
            }
        }
    }
}
