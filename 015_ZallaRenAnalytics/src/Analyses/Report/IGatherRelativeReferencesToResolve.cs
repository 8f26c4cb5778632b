using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Analyses.Report;

/// <summary>
/// Facilitates gathering entities so that the analysis can batch resolving requests.
/// </summary>
internal interface IGatherRelativeReferencesToResolve
{
    /// <summary>
    /// Adds requests to the given collection.
    /// </summary>
    /// <param name="references">Collection of source identifiers and there parameters.</param>
    void AddRelativeReferencesRequests(ICollection<(ItemIdentifier Identifier, IDictionary<string, string> Parameters)> references);

    /// <summary>
    /// Resolves the requests.
    /// </summary>
    /// <param name="references">Collection resolved entities.</param>
    Task ResolveRelativeReferencesRequests(IDictionary<(ItemIdentifier Identifier, IDictionary<string, string> Parameters), DownloadResult<IEntity>> references);
}
