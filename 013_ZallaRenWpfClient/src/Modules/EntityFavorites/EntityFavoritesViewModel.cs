/*
 * Fills the favourites panel with every favourite and folder from all settings locations of the
 * favourites repository, flattened into two observable lists. The constructor binds the view to
 * this model and starts Reload at once, which awaits LoadAsync and sends any failure to the error
 * sink so it cannot escape the unawaited call. LoadAsync clears both lists only after the settings
 * have arrived, so the panel keeps its old contents while a load is in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityFavorites
{
    /// <summary>
    /// The favourites panel: the favourites and their folders from every settings location of the
    /// favourites repository, read when the panel is made.
    /// </summary>
    public sealed class EntityFavoritesViewModel : ViewModelBase
    {
        private readonly IRemoteSettingsRepository<IFavoriteSettings> m_repository;
        private readonly IErrorSink m_errorSink;
        private bool m_canAddWithRevisions;

        public EntityFavoritesViewModel(IView<EntityFavoritesViewModel> view, IRemoteSettingsRepository<IFavoriteSettings> repository, IErrorSink errorSink)
        {
            m_repository = repository;
            m_errorSink = errorSink;
            View = view;
            view.Model = this;
            Reload();
        }

        public IView<EntityFavoritesViewModel> View { get; }

        public string HeaderInfo => "Favorites";

        /// <summary>
        /// Set by the owner after construction; it is null until then despite its non-nullable
        /// type.
        /// </summary>
        public IEntityBrowserState State { get; set; } = null!;

        public bool CanAddWithRevisions
        {
            get => m_canAddWithRevisions;
            set => UpdateProperty(ref m_canAddWithRevisions, value);
        }

        public ObservableCollection<EntityFavorite> Favorites { get; } = new();

        public ObservableCollection<EntityFavoriteFolder> Folders { get; } = new();

        /// <summary>
        /// Async void so the constructor can start it without awaiting; the catch is what keeps a
        /// failed load from surfacing as an unhandled exception.
        /// </summary>
        public async void Reload()
        {
            try
            {
                await LoadAsync().ConfigureAwait(true);
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to load the favorites");
            }
        }

        public async Task LoadAsync()
        {
            // ConfigureAwait(true) brings the rest back to the calling context, here the UI
            // thread, where the collections bound to the view are changed.
            var settings = await m_repository.LoadSettings().ConfigureAwait(true);
            Favorites.Clear();
            Folders.Clear();
            foreach (var setting in settings.Select(s => s.Second))
            {
                // Favourites under all outer keys go into one list; a null Favorites map adds
                // none. As the repository caches its load, a second Reload shows the cached
                // settings, including what was merged in after a save, unless Reset was called.
                foreach (var favorite in setting.Favorites?.Values.SelectMany(map => map.Values) ?? Enumerable.Empty<EntityFavorite>())
                {
                    Favorites.Add(favorite);
                }
                foreach (var folder in setting.Folders.Values)
                {
                    Folders.Add(folder);
                }
            }
        }
    }
}
