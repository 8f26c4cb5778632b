using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesList;

/// <summary>
/// Provides the ability to resolve relative references for analysis properties that have them, i.e. series list entities.
/// </summary>
public interface IResolveRelativeReferences
{
    /// <summary>
    /// Resolves any relative references in the given properties, i.e. SL's, referring to source specific custom lists that are named relative to
    /// the original request for the SL that referenced the CL. A list of strings in the analysis's component entities will be "resolved" to the
    /// rewritten versions of those strings. This also works for selection criteria.
    /// </summary>
    /// <param name="analysisProperties">The analysis properties to be updated in place, i.e. with resolved references.</param>
    /// <param name="calculationContext">The context which is used to work out which relative references need resolving.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>Whether all references were resolved or not.</returns>
    Task<bool> ResolveRelativeReferences(AnalysisProperties analysisProperties, CalculationContext calculationContext, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the names of all resolved entities of the given type in the analysis properties.
    /// </summary>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="entityType">The type of entity to be resolved, e.g. series list, custom list, etc.</param>
    /// <param name="calculationContext">The context to work out the relative component entities for.</param>
    /// <param name="filter">The <see cref="EntitySourceFilter"/> to wish to apply.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>All resolved entities considering the context's source when it is fixed with the given type.</returns>
    Task<IEnumerable<string>> GetAllResolvedEntityNames(AnalysisProperties analysisProperties, string entityType, CalculationContext calculationContext, EntitySourceFilter filter, CancellationToken cancellationToken);

    /// <summary>
    /// Replaces series in the custom list source with the matching series, if one exists, and returns the updated analysis properties. If the channel is
    /// a series list without formulas then the list is extracted into a fixed custom list and handled with all the rest. Only series matching a channel
    /// ID in the given list are updated. If "replaceInAllLists" is false, but the given channel was a series list then all series list IDs with a custom
    /// list target in the analysis properties are updated to become fixed rather than referring to a custom list source, e.g. if the analysis properties
    /// reference a regular series list that has SL "CL1" about to be updated and SL "CL2" that has CL "CL1" as its target then "CL2" would be extracted to
    /// the underlying custom list source with CL ID "CL1" too.
    /// </summary>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="identifierPrimaryNameMap">Rename map of entity identifier to primary name.</param>
    /// <param name="channelIds">The series list IDs of the series that should be replaced.</param>
    /// <param name="replaceInAllLists">Whether series should be updated in all lists or just with IDs in the given channels.</param>
    /// <param name="ignoreRevisions">When <c>true</c> never set revision of updated series.</param>
    /// <param name="vintage">The vintage to use when updating series, or <see langword="null"/> for the regular actualised revision.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns><c>true</c> if properties have been updated, otherwise <c>false</c>.</returns>
    Task<bool> ReplaceSeries(AnalysisProperties analysisProperties, IReadOnlyDictionary<ItemIdentifier, string> identifierPrimaryNameMap, IReadOnlyCollection<string> channelIds, bool replaceInAllLists, bool ignoreRevisions, Revision? vintage, CancellationToken cancellationToken);

    /// <summary>
    /// Replaces series in the custom list source with the matching series, if one exists, and returns the updated analysis properties. If the channel is
    /// a series list without formulas then the list is extracted into a fixed custom list and handled with all the rest. Only series matching a channel
    /// ID in the given list are updated. Changes are applied via alias from the returned duplicate information when targeting a non-revision type.
    /// </summary>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="identifierPrimaryNameMap">Rename map of ID to primary name (should be of analysis properties' primary entity source).</param>
    /// <param name="channelIds">The series list IDs of the series that should be replaced.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>Duplication results for provided <paramref name="analysisProperties"/>.</returns>
    Task<ISeriesDuplicationResult> ReplaceSeriesAsDuplicates(AnalysisProperties analysisProperties, IReadOnlyDictionary<string, string> identifierPrimaryNameMap, IReadOnlyCollection<string> channelIds, CancellationToken cancellationToken);
}
