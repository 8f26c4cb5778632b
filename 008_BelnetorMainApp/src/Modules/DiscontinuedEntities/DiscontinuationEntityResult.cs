using System.Collections.Generic;

namespace Belnetor.MainApp.Modules.DiscontinuedEntities;

/// <summary>
///     Class which represents the results of a Discountinued Entity Provider dialog
/// </summary>
/// <param name="Replacements">
///     Dictionary, where Key = Series that we want to replace, Value = the replacement series
/// </param>
/// <param name="IsSampleRequested">If true, a preview comparing the replacements is shown instead of applying them</param>
/// <param name="HideAllWarnings">When set to true the warnings for the discontinued series will be suppressed.</param>
public sealed record DiscontinuationEntityResult(IReadOnlyDictionary<string, string> Replacements,
                                                 bool IsSampleRequested,
                                                 bool HideAllWarnings);
