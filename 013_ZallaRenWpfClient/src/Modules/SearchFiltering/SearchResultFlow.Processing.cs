/*
 * Two immutable positional records: one holds processed search output and the other holds the
 * settings for that processing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;

namespace ZallaRen.WpfClient.Modules.SearchFiltering;

/// <summary>
/// Suggestions is a Task, so Models can be used at once and suggestions awaited later; the awaited
/// list may be null.
/// </summary>
public sealed record SearchResultProcessingResult(
    List<EntityGroupViewModel>                           Models,
    Task<IReadOnlyList<SearchSuggestionValueViewModel>?> Suggestions,
    bool                                                 IsTruncated,
    string                                               SearchTraceId,
    bool                                                 IsNaturalLanguageSearchResult);

/// <summary>
/// GroupingMaxLength is nullable, so it may be left unset, while GroupingRange always carries a
/// value.
/// </summary>
public sealed record SearchResultProcessingOptions(
    ISearchActivityViewState State,
    bool                     IsSearchShuffleEnabled,
    int?                     GroupingMaxLength,
    int                      GroupingRange,
    bool                     CanAssignHighlightsAsync);
