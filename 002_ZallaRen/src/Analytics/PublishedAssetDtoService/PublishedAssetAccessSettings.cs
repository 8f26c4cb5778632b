/*
 * Mirrors PublishedAssetAccessSettingsMeta as a property class, and two extension methods convert
 * between the two by passing the same four values to the other type's constructor. The public and
 * internal flags can be changed in place. The access lists and invite list are get-only, so
 * replacing them takes a new instance.
 */
using System;
using ZallaRen.FileStorage;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class PublishedAssetAccessSettings
{
    public PublishedAssetAccessSettings(bool isPublic, bool isInternal, Guid[] accessLists, int[] inviteList)
    {
        IsPublic = isPublic;
        IsInternal = isInternal;
        AccessLists = accessLists;
        InviteList = inviteList;
    }

    /// <inheritdoc cref="PublishedAssetAccessSettingsMeta.IsPublic"/>
    public bool IsPublic { get; set; }

    /// <inheritdoc cref="PublishedAssetAccessSettingsMeta.IsInternal"/>
    public bool IsInternal { get; set; }

    /// <inheritdoc cref="PublishedAssetAccessSettingsMeta.AccessLists"/>
    public Guid[] AccessLists { get; }

    /// <inheritdoc cref="PublishedAssetAccessSettingsMeta.InviteList"/>
    public int[] InviteList { get; }
}

public static class PublishAssetAccessExtensions
{
    /// <summary>
    /// The arrays held by the meta object are passed straight into the new settings object.
    /// </summary>
    public static PublishedAssetAccessSettings ToProperties(this PublishedAssetAccessSettingsMeta s) =>
        new(s.IsPublic, s.IsInternal, s.AccessLists, s.InviteList);

    /// <summary>
    /// This is the inverse of ToProperties, used to go back to the meta form with the current flag
    /// values.
    /// </summary>
    public static PublishedAssetAccessSettingsMeta ToMeta(this PublishedAssetAccessSettings s) =>
        new(s.IsPublic, s.IsInternal, s.AccessLists, s.InviteList);
}
