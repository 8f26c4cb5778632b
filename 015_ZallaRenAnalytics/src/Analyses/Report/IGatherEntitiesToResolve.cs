using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Analyses.Report;

/// <summary>
/// Facilitates gathering entities so that the analysis can batch resolving requests.
/// </summary>
internal interface IGatherEntitiesToResolve
{
    /// <summary>
    /// Adds requests to the given collection.
    /// </summary>
    /// <param name="entities">Collection of unresolved entity requests.</param>
    void AddEntityRequests(ICollection<string> entities);

    /// <summary>
    /// Resolves the requests.
    /// </summary>
    /// <param name="entities">Collection of downloaded entities.</param>
    void ResolveEntityRequests(IDictionary<string, DownloadResult<IEntity>> entities);
}
