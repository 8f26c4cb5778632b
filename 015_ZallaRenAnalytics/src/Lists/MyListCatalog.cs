/*
 * Loads the user's saved lists by name or by path. The translator first turns a name into a path.
 * Each path is then served from the lists cache or downloaded and applied to a new
 * MyListProperties, which gets its source and full name and is prepared by the initializer,
 * together with its parent when it has one, loaded the same way first. The result is stored in the
 * cache. Failures come back as DownloadResult errors rather than exceptions, except cancellation,
 * and source ids are found by matching a name's middle part to a list directory's series prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.FileStorage;

namespace ZallaRen.Analytics.Lists
{
    /// <summary>
    /// The user's saved lists ("list:prefix:name", a .mbndl file in the list directory of that
    /// prefix): each list file is downloaded, made into a <see cref="MyListProperties"/> (a child
    /// list with its parent), prepared by <see cref="MyListsInitializer"/> and kept in the lists
    /// cache under its path.
    /// </summary>
    public sealed class MyListCatalog : IMyListCatalog
    {
        private readonly ListItemDownloadController m_downloadController;
        private readonly IItemCache<MyListProperties> m_cache;
        private readonly MyListTranslator m_myListTranslator;
        private readonly MyListsInitializer m_initializer;
        private readonly IStorageRepository m_storageRepository;

        public MyListCatalog(ListItemDownloadController downloadController, IItemCache<MyListProperties> cache, MyListTranslator myListTranslator,
            MyListsInitializer initializer, IStorageRepository storageRepository)
        {
            m_downloadController = downloadController;
            m_cache = cache;
            m_myListTranslator = myListTranslator;
            m_initializer = initializer;
            m_storageRepository = storageRepository;
        }

        public async Task<IEnumerable<DownloadResult<IListProperties>>> LoadLists(IEnumerable<string> names, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // The names are resolved and loaded concurrently, and Task.WhenAll keeps the results
            // in the order of the names. A name the translator cannot resolve gives an error
            // result for that entry instead of failing the rest.
            return await Task.WhenAll(names.Select(async name =>
            {
                Mri path = await m_myListTranslator.GetPathFromIdentifier(name).ConfigureAwait(false);
                if (path == null)
                {
                    return new DownloadResult<IListProperties>(new DownloadException("Unknown list " + name));
                }
                return (await LoadList(path, name, cachePreference, cancellationToken).ConfigureAwait(false)).With(list => (IListProperties)list);
            })).ConfigureAwait(false);
        }

        public async Task<IEnumerable<DownloadResult<IListProperties>>> LoadLists(IEnumerable<Mri> paths, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // No name is passed, so LoadList asks the translator for each list's full name.
            var results = await Task.WhenAll(paths.Select(path => LoadList(path, null, cachePreference, cancellationToken))).ConfigureAwait(false);
            return results.Select(result => result.With(list => (IListProperties)list));
        }

        /// <summary>
        /// The source id of a list is the id of the list directory that its prefix names.
        /// </summary>
        public async Task<IEnumerable<ProviderSourceIdResult>> LoadSourceIds(IEnumerable<string> names, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // The directories are listed once and shared by all names.
            IEnumerable<IDirectoryItem> directories = await m_storageRepository.ListDirectories(StorageGroup.Lists, cachePreference).ConfigureAwait(false);
            return names.Select(name =>
            {
                string[] parts = name.Split(StringConstants.ColonSeparator);
                // The name is split on StringConstants.ColonSeparator, and only a name of exactly
                // three parts is matched, by its middle part against a directory's SeriesPrefix.
                // Any other shape, or a prefix with no directory, gives NotFound.
                IDirectoryItem directory = parts.Length == 3 ? directories.FirstOrDefault(d => d.SeriesPrefix == parts[1]) : null;
                return directory == null ? ProviderSourceIdResult.NotFound : new ProviderSourceIdResult(name, directory.Id);
            }).ToList();
        }

        /// <summary>
        /// Prepares a list read elsewhere (a document's copy) as the lists of the catalog are.
        /// </summary>
        public Task Load(MyListProperties list, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            return m_initializer.Load(list, calculationContext, cancellationToken);
        }

        private async Task<DownloadResult<MyListProperties>> LoadList(Mri path, string name, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // AvoidCache skips the cache entirely. Otherwise a list the cache returns for this
            // path under the preference's cutoff is used without any download.
            if (cachePreference != CachePreference.AvoidCache && m_cache.LoadFromCache(path.ToString(), cachePreference.Cutoff) is { } cached)
            {
                return new DownloadResult<MyListProperties>(cached, DownloadItemCacheStatus.FromCache);
            }

            try
            {
                // A single file item is requested, so Single takes its only result task.
                DownloadResult<DownloadedListProperties> downloaded = await m_downloadController.DownloadAsync(new[] { new FileDownloadItemIdentity(path, false, null) }, cachePreference, cancellationToken).Single().ConfigureAwait(false);
                if (!downloaded.Result(out DownloadedListProperties properties, out DownloadException error))
                {
                    return new DownloadResult<MyListProperties>(error);
                }

                var list = new MyListProperties();
                properties.ApplyTo(list, ManuscriptPropertiesBase.DefaultRecordFactory);
                list.Source = path;
                // A name given by the caller is kept as is; otherwise the path is translated back
                // into an identifier.
                list.FullName = name ?? await m_myListTranslator.GetIdentifierFromPath(path).ConfigureAwait(false);

                var calculationContext = new CalculationContext(cachePreference);
                if (list.Parent != null)
                {
                    // The parent goes through this same method, cache included, so each parent in
                    // a chain is prepared before the list that refers to it.
                    MyListProperties parent = (await LoadList(list.Parent, null, cachePreference, cancellationToken).ConfigureAwait(false)).Result("Could not load the parent list.");
                    await m_initializer.Load(list, parent, calculationContext, cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    await m_initializer.Load(list, calculationContext, cancellationToken).ConfigureAwait(false);
                }

                // The list is cached only after it has been prepared, so a later cache hit always
                // returns a prepared list.
                m_cache.StoreInCache(list);
                return new DownloadResult<MyListProperties>(list, downloaded.CacheStatus, downloaded.LastModified);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                return new DownloadResult<MyListProperties>(ex as DownloadException ?? new DownloadException(ex.Message, ex));
            }
        }
    }
}
