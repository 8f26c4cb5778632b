/*
 * Asset change events: updated, added and deleted records all derive from one abstract base
 * holding the asset's Mri path.
 */
using ZallaRen.Common;
using System;

namespace ZallaRen.ClientContract.Events
{
    public abstract record AssetEvent(Mri IdPath);

    /// <summary>
    /// Besides the path, carries when the update happened and who and where made it.
    /// </summary>
    public record AssetUpdatedEvent(Mri IdPath, DateTimeOffset Timestamp, bool ByLoggedInUser, bool IsOnSameMachine) : AssetEvent(IdPath);

    public record AssetAddedEvent(Mri IdPath, Mri Directory, bool ByLoggedInUser) : AssetEvent(IdPath);

    public record AssetDeletedEvent(Mri IdPath) : AssetEvent(IdPath);
}
