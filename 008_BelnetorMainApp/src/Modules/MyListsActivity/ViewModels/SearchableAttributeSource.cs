/*
 * Searches the values of one dictionary attribute for a picker. Search first asks the attribute
 * search model for matching values. When nothing matches, it treats the text as an entity id and
 * loads that entity. If the entity is a time series carrying RegionKey meta values, it resolves
 * each key through GetItemFromKey. GetItemFromKey loads a key's entity and returns null on
 * failure; otherwise it builds a value from the entity's translated title and primary name.
 */
#nullable enable
using System.Threading;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.EntityList;
using ZallaRen.Translations;
using ZallaRen.WpfClient.Communication;
using ZallaRen.WpfClient.Controls;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

public class SearchableAttributeSource : ISearchableAttributeSource
{
    private readonly AttributeSearchEntityListDataModel m_attributeSearch;
    private readonly EntityListEvaluationContext m_context;
    private readonly IDbLanguageAccessor m_dbLanguageAccessor;
    private readonly ILogger m_logger;

    public SearchableAttributeSource(
        EntityListEvaluationContext context,
        DictionaryAttributeDefinition attribute,
        IDbLanguageAccessor dbLanguageAccessor,
        ILogger logger)
    {
        m_attributeSearch = new AttributeSearchEntityListDataModel(null, attribute, context, dbLanguageAccessor);
        m_context = context;
        m_dbLanguageAccessor = dbLanguageAccessor;
        m_logger = logger;
    }


    public async Task<List<AttributeValueViewModel>?> Search(
        string text,
        Language language,
        CancellationToken token)
    {
        var results = await m_attributeSearch.SearchForAttributes(text, token)
                                             .ConfigureAwait(false);

        if (results.Any())
        {
            // Each result tuple becomes a value tagged with the caller's language.
            return results.Select(a => new AttributeValueViewModel(a.Item1, language, a.Item2))
                          .ToList();
        }

        // Not found. Infer series by id.
        var entity = (await m_context.EntityCatalog.LoadEntitiesAsync(text.Yield(), null, token)
                                     .First()
                                     .ConfigureAwait(false)).Data;

        // The property pattern also rejects a null entity, such as an id that failed to load.
        if (entity is { EntityType: "TimeSeries" } && entity.MetaAttributes.TryGetValues("RegionKey", out var regionKeys))
        {
            // Keys resolve concurrently; keys that are empty or fail to load give null and are
            // removed by WhereNotNull.
            var regionResults = await Task.WhenAll(regionKeys.OfType<string>().Select(GetItemFromKey)).ConfigureAwait(false);
            return regionResults.WhereNotNull().ToList();
        }

        // Returns an empty list rather than null when neither search nor id lookup finds anything.
        return new();
    }

    public async Task<AttributeValueViewModel?> GetItemFromKey(string key)
    {
        // Null or empty keys return at once, without a catalog request.
        if (key.IsNullOrEmpty())
        {
            return null;
        }

        if (!(await m_context.EntityCatalog.LoadEntitiesAsync(key.Yield(), null, CancellationToken.None)
                             .First()
                             .ConfigureAwait(false)).Result(out var entity, out var downloadException))
        {
            m_logger.LogError(downloadException, $"Error downloading region key {key}");
            return null;
        }

        // Uses the accessor's current language, not a caller-supplied one as in Search.
        return new AttributeValueViewModel(await m_context.TitleGenerator.GetTitleWithTranslationsForEntity(entity, null, CancellationToken.None).ConfigureAwait(false), m_dbLanguageAccessor.Language, entity!.PrimaryName);
    }
}
