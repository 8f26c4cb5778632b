/*
 * Loads the full and curated region lists for a view off the UI thread and exposes them as
 * bindable properties. Initialize awaits both shared lazy loads from CuratedRegionsSource, wraps
 * the full list in a nested searchable source, and raises change notifications for both. The
 * nested source answers key lookups and text searches by loading entities from the catalog and
 * replacing region descriptions with titles built from their meta attributes. Both properties stay
 * null until Initialize completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Logging;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Communication;
using System.Threading;
using ZallaRen.Utilities.Async;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;

namespace ZallaRen.Utilities
{
    public class CuratedRegionsViewModel : PropertyChangedBase
    {
        private readonly ILogger m_logger;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly CuratedRegionsSource m_curatedRegionsSource;

        public CuratedRegionsViewModel(ILogger logger, IEntityCatalog entityCatalog, ITitleGenerator titleGenerator, CuratedRegionsSource curatedRegionsSource)
        {
            m_logger = logger;
            m_entityCatalog = entityCatalog;
            m_titleGenerator = titleGenerator;
            m_curatedRegionsSource = curatedRegionsSource;
        }

        public ISearchableAttributeSource AllRegions { get; private set; }

        public IReadOnlyList<AttributeValueViewModel> CuratedRegions { get; private set; }

        public async Task Initialize()
        {
            // Checks thread access before anything runs; the later ConfigureAwait(true) brings the
            // continuation back to the caller's context, so the property sets and notifications
            // happen there.
            TaskUtilities.VerifyAccess();
            var (regions, curated) = await Task.Run(async () =>
            {
                // Both loads are Lazy tasks, so the first call starts them and later calls await
                // the same results.
                var allRegions = await m_curatedRegionsSource.AllRegions.Value.ConfigureAwait(false);
                var curatedRegions = await m_curatedRegionsSource.CuratedRegions.Value.ConfigureAwait(false);
                return (allRegions, curatedRegions);
            }).ConfigureAwait(true);

            AllRegions = new SearchableRegionsSource(m_logger, m_entityCatalog, m_titleGenerator, regions);
            CuratedRegions = curated;

            OnPropertyChanged(nameof(AllRegions));
            OnPropertyChanged(nameof(CuratedRegions));
        }

        private sealed class SearchableRegionsSource : ISearchableAttributeSource
        {
            private readonly IReadOnlyList<AttributeValueViewModel> m_regions;
            private readonly ILogger m_logger;
            private readonly IEntityCatalog m_entityCatalog;
            private readonly ITitleGenerator m_titleGenerator;

            public SearchableRegionsSource(ILogger logger, IEntityCatalog entityCatalog, ITitleGenerator titleGenerator, IReadOnlyList<AttributeValueViewModel> regions)
            {
                m_regions = regions;
                m_logger = logger;
                m_entityCatalog = entityCatalog;
                m_titleGenerator = titleGenerator;
            }

            public async Task<AttributeValueViewModel> GetItemFromKey(string key)
            {
                // A null or empty key yields null without touching the catalog.
                if (string.IsNullOrEmpty(key))
                {
                    return null;
                }

                try
                {
                    // Loads exactly one entity for the key with the DownloadIfExpired cache
                    // preference; its title becomes the description and the key the value.
                    var result = await m_entityCatalog.LoadEntitiesAsync(key.Yield(), CachePreference.DownloadIfExpired)
                        .Single().ConfigureAwait(false);

                    return new AttributeValueViewModel(
                        await m_titleGenerator.GetTitleForEntity(result.Result("Failed to load entity"), null, CancellationToken.None)
                            .ConfigureAwait(false), key);
                }
                catch (Exception ex)
                {
                    // Any failure in loading or titling is logged with the key and reported as
                    // null rather than thrown.
                    m_logger.LogErrorFormat(ex, "Failed to load entity {0}", key);
                    return null;
                }
            }

            public async Task<List<AttributeValueViewModel>> Search(string text, Language language, CancellationToken token)
            {
                // Matches case-insensitively anywhere in the description and keeps at most the
                // first 100 matches in list order.
                var items = m_regions.Where(a => a.Description.IndexOf(text, StringComparison.OrdinalIgnoreCase) != -1)
                    .Take(100).ToList();
                var entities = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(items.Select(e => (string)e.Value), CachePreference.DownloadIfExpired)).ConfigureAwait(false);

                // Cancellation is checked only after all entities have loaded, not during loading.
                token.ThrowIfCancellationRequested();
                // Entities without data pass an empty attribute set, so the title list stays
                // one-to-one with the items.
                var titles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("Region", entities.Select(e => e.Data?.MetaAttributes ?? MetaAttributeCollection.Empty), null, default(EmptyTitleTreatment), token).ConfigureAwait(false);

                // When the titles have a common part, it is put in front of each unique part as
                // "common, unique"; items whose entity has no data are dropped in both branches.
                if (!string.IsNullOrEmpty(titles.CommonTitle))
                {
                    return items.ZipSafe(titles.UniqueTitles, entities, (item, title, entity) =>
                    {
                        if (entity.Data == null)
                            return null;
                        return item.WithDesription(titles.CommonTitle + ", " + title);
                    }).WhereNotNull().ToList();
                }

                return items.ZipSafe(titles.UniqueTitles, entities, (item, title, entity) =>
                {
                    if (entity.Data == null)
                        return null;
                    return item.WithDesription(title);
                }).WhereNotNull().ToList();
            }
        }
    }
}
