/*
 * Keeps a curated, recently used list of region keys for a picker, on top of the searchable base
 * class. The MRU keys load once at construction and reload whenever the MRU store's Keys property
 * changes. Each load downloads the key entities, logs failed downloads, and fetches a translated
 * title for each entity. It then publishes the values sorted by description with a None entry
 * first, and raises a change notification for them.
 */
#nullable enable
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.EntityList;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Communication;
using ZallaRen.WpfClient.Controls;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Translations;
using ZallaRen.Translations;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

public sealed class RegionKeySourceViewModel : SearchableRegionKeySourceViewModel
{
    private readonly MruRegionKeys m_mruRegionKeys;

    public RegionKeySourceViewModel(
        MruRegionKeys mruRegionKeys,
        ILogger logger,
        IForeground foreground,
        EntityListEvaluationContext context,
        IDbLanguageAccessor dbLanguageAccessor)
        : base(logger, foreground, context, dbLanguageAccessor)
    {
        m_mruRegionKeys = mruRegionKeys;
        Initialize();
    }

    private void Initialize()
    {
        LoadMruRegions();
        // Re-runs the whole load on every change of Keys, so the curated list follows the MRU
        // store.
        m_mruRegionKeys.Observe(nameof(MruRegionKeys.Keys), LoadMruRegions);
    }

    /// <summary>
    /// Exceptions cannot escape this async void method, because they are caught and logged below.
    /// It must start on the UI thread, which VerifyAccess checks. ConfigureAwait(true) keeps each
    /// continuation on that thread, so CuratedRegionKeys is assigned and announced there.
    /// </summary>
    private async void LoadMruRegions()
    {
        TaskUtilities.VerifyAccess();
        try
        {
            await m_mruRegionKeys.Load()
                                 .ConfigureAwait(true);
            var downloadResults = await Task.WhenAll(
                    Context.EntityCatalog.LoadEntitiesAsync(m_mruRegionKeys.Keys, null)).ConfigureAwait(true);
            foreach (var error in downloadResults.Select(e => e.DownloadError)
                                                 .WhereNotNull())
            {
                Logger.LogError(error, "Error downloading MRU region key entity");
            }

            // Entities whose download failed have no Data and are dropped, so they are left out of
            // the list instead of showing blank entries.
            var entities = downloadResults.Select(e => e.Data)
                                          .WhereNotNull()
                                          .ToList();
            var titles = await Task.WhenAll(entities.Select(
                                                        e => Context.TitleGenerator.GetTitleWithTranslationsForEntity(
                                                            e,
                                                            null,
                                                            CancellationToken.None)))
                                   .ConfigureAwait(true);
            // WhenAll keeps order, so each entity is paired with its own title. None is prepended
            // after sorting so it always stays first, whatever the descriptions.
            CuratedRegionKeys = entities.Zip(titles,
                                             (e,
                                              title)
                                                 => new AttributeValueViewModel(title, m_dbLanguageAccessor.Language, e.PrimaryName))
                                        .OrderBy(a => a.Description).Prepend(AttributeValueViewModel.None).ToList();
            OnPropertyChanged(nameof(CuratedRegionKeys));
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error loading MRU region keys");
        }
    }

    /// <summary>
    /// Null until the first load finishes, despite the non-null annotation.
    /// </summary>
    public IReadOnlyList<AttributeValueViewModel> CuratedRegionKeys { get; private set; } = default!;

    /// <summary>
    /// Exposes the MRU store itself, so callers can record newly used keys in it.
    /// </summary>
    public IAttributeMruList MruList => m_mruRegionKeys;
}
