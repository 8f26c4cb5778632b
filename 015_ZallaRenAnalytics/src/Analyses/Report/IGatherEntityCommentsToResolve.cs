using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.Report;

/// <summary>
/// Facilitates gathering entity comments so that the analysis can batch resolving requests.
/// </summary>
internal interface IGatherEntityCommentsToResolve
{
    /// <summary>
    /// Adds requests to the given collection.
    /// </summary>
    /// <param name="entities">Collection of unresolved entity comment requests.</param>
    void AddEntityCommentRequests(ICollection<string> entities);

    /// <summary>
    /// Resolves the requests.
    /// </summary>
    /// <param name="entityComments">Collection of downloaded entity comments.</param>
    void ResolveEntityCommentRequests(IDictionary<string, DownloadResult<EntityComment>> entityComments);
}
