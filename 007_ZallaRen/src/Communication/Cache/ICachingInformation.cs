using System;

namespace ZallaRen.Communication.Cache;

/// <summary>
/// Metadata for identifying information retrieval events and managing 
/// delta retrieval situations on a per-entity basis.
/// </summary>
public interface ICachingInformation
{
    #region Public properties/methods

    /// <summary>
    /// Gets the name of the cache policy being used by this 
    /// information retrieval event.
    /// </summary>
    string CachePolicyName { get; }

    /// <summary>
    /// Gets the time for this event which indicates when the 
    /// information retrieval system to have last updated the 
    /// information object.
    /// </summary>
    DateTime? LastModified { get; }

    #endregion
}
