/*
 * Immutable record of one attribute request (entity type, names, exclusions, optional grouping
 * limits) paired with its result.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.SearchFiltering;

public sealed record SearchResultCaptureAttributeCall(string EntityType, IReadOnlyList<string> PrimaryNames, IReadOnlyList<string> ExcludedAttributes, int? GroupTakeLength, int? GroupDistance, SearchResultCaptureAttributes Result);
