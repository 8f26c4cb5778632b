using System;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// Who may open a published asset, as the storage keeps it with the file.
    /// </summary>
    /// <param name="IsPublic">Anyone may open it, without signing in.</param>
    /// <param name="IsInternal">Every user of the publisher's organisation may open it.</param>
    /// <param name="AccessLists">The access lists whose members may open it.</param>
    /// <param name="InviteList">The invited users.</param>
    public sealed record PublishedAssetAccessSettingsMeta(bool IsPublic, bool IsInternal, Guid[] AccessLists, int[] InviteList);
}
