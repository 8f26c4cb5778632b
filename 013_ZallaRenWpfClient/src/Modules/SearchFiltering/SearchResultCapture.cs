/*
 * Holds snapshot records of one search result processing run and converts between them and the
 * live result types. Each static Create walks a live object and maps every nested element with
 * LINQ into eagerly built lists. The To* methods rebuild the live types from a snapshot.
 * Translated text is reduced to its English string, so only English is kept.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering;

using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;

/// <summary>
/// One recorded run of the search result processing: its input, the entity definitions and the
/// title calls it made with their results, and its output or the exception it ended with.
/// </summary>
public sealed record SearchResultCapture(
    int FormatVersion,
    DateTimeOffset CapturedAt,
    SearchResultCaptureInput Input,
    IReadOnlyList<SearchResultCaptureEntityDefinition> EntityDefinitions,
    IReadOnlyList<SearchResultCaptureAttributeCall> AttributeCalls,
    IReadOnlyList<SearchResultCaptureAssembleCall> AssembleCalls,
    SearchResultCaptureOutput? Output,
    SearchResultCaptureException? Exception);

public sealed record SearchResultCaptureOutput(
    bool IsTruncated,
    string SearchTraceId,
    bool IsNaturalLanguageSearchResult,
    IReadOnlyList<SearchResultCaptureNode> Models)
{
    /// <summary>
    /// Copies the flags and trace id as they are and converts each model through
    /// SearchResultCaptureNode.Create, keeping the models' order.
    /// </summary>
    public static SearchResultCaptureOutput Create(SearchResultProcessingResult result)
    {
        // Fails on a null result before any property is read.
        ArgumentNullExceptionEx.ThrowIfNull(result, nameof(result));
        
        return new(
            result.IsTruncated,
            result.SearchTraceId,
            result.IsNaturalLanguageSearchResult,
            result.Models.Select(SearchResultCaptureNode.Create).ToList());
    }
}

public sealed record SearchResultCaptureText(string English)
{
    public static SearchResultCaptureText Create(StringWithTranslation text)
    {
        ArgumentNullExceptionEx.ThrowIfNull(text, nameof(text));
        
        return new(text.English);
    }

    /// <summary>
    /// Rebuilds the text from English alone and passes null as the second constructor argument.
    /// </summary>
    public StringWithTranslation ToStringWithTranslation()
    {
        return new(English, null);
    }
}

public sealed record SearchResultCaptureAttributes(
    IReadOnlyList<SearchResultCaptureTitleValue> CommonAttributes,
    IReadOnlyList<IReadOnlyList<SearchResultCaptureTitleValue>> UniqueAttributeSets,
    IReadOnlyList<IReadOnlyList<SearchResultCaptureTitleValue>?> PossibleGroups)
{
    public static SearchResultCaptureAttributes Create(TitleAttributeConstructorResult result)
    {
        ArgumentNullExceptionEx.ThrowIfNull(result, nameof(result));

        return new(
            result.CommonAttributes.Select(SearchResultCaptureTitleValue.Create).ToList(),
            result.UniqueAttributeSets.Select(s => (IReadOnlyList<SearchResultCaptureTitleValue>)s.Select(SearchResultCaptureTitleValue.Create).ToList()).ToList(),
            result.PossibleGroups.Select(g => g == null ? null : (IReadOnlyList<SearchResultCaptureTitleValue>)g.Select(SearchResultCaptureTitleValue.Create).ToList()).ToList());
    }

    public TitleAttributeConstructorResult ToResult()
    {
        // Mirrors Create, and null groups again stay in place.
        return new(
            CommonAttributes.Select(v => v.ToTitleValue()).ToList(),
            UniqueAttributeSets.Select(s => s.Select(v => v.ToTitleValue()).ToList()).ToList(),
            PossibleGroups.Select(g => g is null ? null : g.Select(v => v.ToTitleValue()).ToList()).ToList());
    }
}

public sealed record SearchResultCaptureTitleValue(string Name, SearchResultCaptureValue? Value)
{
    public static SearchResultCaptureTitleValue Create(TitleValue value)
    {
        return new(
            value.Name,
            value.Value == null ? null : SearchResultCaptureValue.Create(value.Value));
    }

    public TitleValue ToTitleValue()
    {
        // The null-conditional call gives a null object when Value is absent.
        return new(Name, Value?.ToObject());
    }
}
