using System;
using ZallaRen.Common;

namespace ZallaRen.ClientContract.Files
{
    /// <summary>
    /// A data transfer object for describing a file from the file system.
    /// </summary>
    /// <param name="Name">The name of the file.</param>
    /// <param name="Path">The absolute Mri path to the file.</param>
    /// <param name="Created">The date the file was created, in UTC.</param>
    /// <param name="LastModified">The date the file was last modified, in UTC.</param>
    /// <param name="LastSavedBy">The user who last modified the file.</param>
    /// <param name="CreatedBy">The user who created the file.</param>
    /// <param name="Comment">The user comment associated with the file.</param>
    /// <param name="Keywords">The keywords associated with the file.</param>
    /// <param name="IsAssetDraft">The asset draft flag on the file.</param>
    /// <param name="ThumbnailPng">The thumbnail Png base64 string of the file.</param>
    /// <param name="DataSharingEnabled">True if sharing is enabled on the file.</param>
    /// <param name="RequiresInviteConsent">True if inviting viewers on the file is consent-specific.</param>
    public sealed record FileEntry(
        string Name,
        Mri Path,
        DateTimeOffset Created,
        DateTimeOffset? LastModified,
        string LastSavedBy,
        string CreatedBy,
        string Comment,
        string Keywords,
        bool IsAssetDraft,
        string ThumbnailPng,
        bool DataSharingEnabled,
        bool RequiresInviteConsent,
        string Company,
        string Author,
        string Title);
}
