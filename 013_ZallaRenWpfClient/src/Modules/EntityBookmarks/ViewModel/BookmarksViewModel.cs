using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityBookmarks.ViewModel
{
    /// <summary>
    /// The bookmarks panel of the browse and analytics activities: a tab beside the favourites,
    /// sharing the select-series browser state.
    /// </summary>
    public sealed class BookmarksViewModel : ViewModelBase
    {
        private bool m_canAddWithRevisions;

        public BookmarksViewModel(IView<BookmarksViewModel> view)
        {
            View = view;
            view.Model = this;
        }

        public IView<BookmarksViewModel> View { get; }

        public string HeaderInfo => "Bookmarks";

        public IEntityBrowserState State { get; set; } = null!;

        public bool CanAddWithRevisions
        {
            get => m_canAddWithRevisions;
            set => UpdateProperty(ref m_canAddWithRevisions, value);
        }
    }
}
