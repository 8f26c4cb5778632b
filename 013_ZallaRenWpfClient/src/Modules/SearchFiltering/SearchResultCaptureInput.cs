/*
 * Turns a resolved entity-list search result and its processing options into immutable records
 * made only of strings, flags, numbers and lists. Create walks each entity's meta attributes into
 * name/value-list records and copies four option values into SearchResultCaptureOptions.
 * CreateMetaAttributes goes the other way, rebuilding a MetaAttributeCollection from the captured
 * attributes.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.EntityList;

namespace ZallaRen.WpfClient.Modules.SearchFiltering;

public sealed record SearchResultCaptureInput(
    IReadOnlyList<SearchResultCaptureEntity> Entities,
    IReadOnlyList<SearchResultCaptureSuggestion>? Suggestions,
    bool IsTruncated,
    bool IsNaturalLanguageSearchResult,
    string? SearchTraceId,
    SearchResultSource? SearchResultSource,
    bool HasUsageReporter,
    SearchResultCaptureOptions Options)
{
    /// <summary>
    /// Only options is null-checked here; a null entity inside result.Entities throws from
    /// SearchResultCaptureEntity.Create instead.
    /// </summary>
    public static SearchResultCaptureInput Create(
        ResolveEntityListResult result,
        SearchResultSource? searchResultSource,
        SearchResultProcessingOptions options)
    {
        ArgumentNullExceptionEx.ThrowIfNull(options, nameof(options));

        // ToList builds the lists when Create runs, so the record holds fixed lists rather than
        // deferred queries over the result.
        var entities = result.Entities.Select(SearchResultCaptureEntity.Create).ToList();
        // When the result has no suggestions, Suggestions stays null rather than becoming an empty
        // list.
        var suggestions = result.Suggestions?.Select(SearchResultCaptureSuggestion.Create).ToList();

        return new SearchResultCaptureInput(
            entities,
            suggestions,
            result.Truncated,
            result.IsNaturalLanguageSearchResult,
            result.SearchTraceId,
            searchResultSource,
            result.Reporter is not null,
            new SearchResultCaptureOptions(
                options.IsSearchShuffleEnabled,
                options.GroupingMaxLength,
                options.GroupingRange,
                options.CanAssignHighlightsAsync));
    }
}

public sealed record SearchResultCaptureOptions(
    bool IsSearchShuffleEnabled,
    int? GroupingMaxLength,
    int GroupingRange,
    bool CanAssignHighlightsAsync);

public sealed record SearchResultCaptureEntity(
    string PrimaryName,
    string EntityType,
    IReadOnlyList<SearchResultCaptureAttribute> MetaAttributes)
{
    public static SearchResultCaptureEntity Create(IEntity entity)
    {
        ArgumentNullExceptionEx.ThrowIfNull(entity, nameof(entity));

        return new SearchResultCaptureEntity(
            entity.PrimaryName,
            entity.EntityType,
            entity.MetaAttributes
                .Select(a => new SearchResultCaptureAttribute(
                    a.Key,
                    a.Value.Select(SearchResultCaptureValue.Create).ToList()))
                .ToList());
    }

    /// <summary>
    /// Each captured attribute is added once, in list order, with its values turned back into
    /// objects through ToObject.
    /// </summary>
    public MetaAttributeCollection CreateMetaAttributes()
    {
        var attributes = new MetaAttributeCollection();
        foreach (var attribute in MetaAttributes)
        {
            attributes.Add(attribute.Name, attribute.Values.Select(static v => v.ToObject()).ToList());
        }

        return attributes;
    }
}

public sealed record SearchResultCaptureAttribute(
    string Name,
    IReadOnlyList<SearchResultCaptureValue> Values);
