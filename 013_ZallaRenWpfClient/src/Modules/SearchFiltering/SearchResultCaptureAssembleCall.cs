/*
 * Immutable record of one assemble call: primary name, title-value attributes and resulting text.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.SearchFiltering;

public sealed record SearchResultCaptureAssembleCall(string PrimaryName, IReadOnlyList<SearchResultCaptureTitleValue> Attributes, SearchResultCaptureText Result);
