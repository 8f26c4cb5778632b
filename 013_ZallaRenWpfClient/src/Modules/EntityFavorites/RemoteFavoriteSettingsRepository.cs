/*
 * Loads and saves the favourite settings of each directory of the Configuration storage group, one
 * Favorites.xml per directory, and caches the whole load as a single task. LoadSettings starts the
 * load on its first call and gives every later caller that same task until Reset clears it.
 * PerformRepositoryAction edits a clone of one directory's settings and, when the edit returns
 * true, SaveSettings writes it and swaps the saved entries into the cached result so later reads
 * see them without reloading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.FileStorage;

namespace ZallaRen.WpfClient.Modules.EntityFavorites
{
    /// <summary>
    /// The favourite settings of each directory of the Configuration storage group, kept there in
    /// a file named Favorites.xml; a directory without that file has empty settings. What is
    /// loaded is kept until Reset.
    /// </summary>
    public sealed class RemoteFavoriteSettingsRepository : IRemoteSettingsRepository<IFavoriteSettings>
    {
        private const string FileName = "Favorites.xml";

        private readonly IStorageRepository m_storage;
        /// <summary>
        /// The Task itself is cached, so callers that arrive during the first load share it; a
        /// failed load stays cached as a failed task until Reset.
        /// </summary>
        private Task<IReadOnlyCollection<Pair<IDirectoryItem, IFavoriteSettings>>>? m_loaded;

        public RemoteFavoriteSettingsRepository(IStorageRepository storage)
        {
            m_storage = storage;
        }

        public Task<IReadOnlyCollection<Pair<IDirectoryItem, IFavoriteSettings>>> LoadSettings() => m_loaded ??= Load();

        private async Task<IReadOnlyCollection<Pair<IDirectoryItem, IFavoriteSettings>>> Load()
        {
            var directories = await m_storage.ListDirectories(StorageGroup.Configuration, CachePreference.DownloadIfExpired).ConfigureAwait(false);
            var settings = new List<Pair<IDirectoryItem, IFavoriteSettings>>();
            foreach (var directory in directories)
            {
                // Directories are read one after another, and the list keeps the order in which
                // storage returned them.
                settings.Add(Pair.Create(directory, await Load(directory).ConfigureAwait(false)));
            }
            return settings;
        }

        private async Task<IFavoriteSettings> Load(IDirectoryItem directory)
        {
            var path = directory.Path.Combine(FileName);
            // A directory without the file gets empty settings at version 0; the first save then
            // creates the file.
            if (!await m_storage.Exists(path, CancellationToken.None).ConfigureAwait(false))
            {
                return new FavoriteSettings();
            }
            using var file = await m_storage.ReadFile(path, CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(false);
            return FavoriteSettings.FromXml(XDocument.Load(file.Data));
        }

        public async Task SaveSettings(IReadOnlyCollection<Pair<IDirectoryItem, IFavoriteSettings>> settings)
        {
            foreach (var setting in settings)
            {
                await Save(setting.First, setting.Second).ConfigureAwait(false);
            }
            // Merge only replaces entries whose directory path is already in the cached list; a
            // saved directory that was not in the load stays out of the cache until Reset.
            m_loaded = Task.FromResult(Merge(await LoadSettings().ConfigureAwait(false), settings));
        }

        /// <summary>
        /// evaluate changes a copy of the directory's settings; the copy is saved only when it
        /// returns true.
        /// </summary>
        public async Task PerformRepositoryAction(IDirectoryItem directoryItem, Func<Pair<IDirectoryItem, IFavoriteSettings>, bool> evaluate)
        {
            var loaded = await LoadSettings().ConfigureAwait(false);
            // Directories match by Path, not by item; one absent from the load starts from empty
            // settings.
            var current = loaded.FirstOrDefault(s => Equals(s.First.Path, directoryItem.Path))?.Second ?? new FavoriteSettings();
            // The clone leaves the cached settings as they were when evaluate returns false or
            // throws.
            var copy = Pair.Create(directoryItem, (IFavoriteSettings)current.Clone());
            if (evaluate(copy))
            {
                await SaveSettings(new[] { copy }).ConfigureAwait(false);
            }
        }

        public void Reset() => m_loaded = null;

        private async Task Save(IDirectoryItem directory, IFavoriteSettings settings)
        {
            // Other implementations are copied into a FavoriteSettings, as only that class
            // provides ToXml.
            var stored = settings as FavoriteSettings ?? FavoriteSettings.CopyOf(settings);
            using var stream = new MemoryStream();
            stored.ToXml().Save(stream);
            await m_storage.WriteFile(directory.Path.Combine(FileName), stream.ToArray(), (int)stream.Length, new FileMetadata(), true).ConfigureAwait(false);
        }

        private static IReadOnlyCollection<Pair<IDirectoryItem, IFavoriteSettings>> Merge(IReadOnlyCollection<Pair<IDirectoryItem, IFavoriteSettings>> loaded, IReadOnlyCollection<Pair<IDirectoryItem, IFavoriteSettings>> saved)
            => loaded.Select(l => saved.FirstOrDefault(s => Equals(s.First.Path, l.First.Path)) ?? l).ToList();
    }
}
