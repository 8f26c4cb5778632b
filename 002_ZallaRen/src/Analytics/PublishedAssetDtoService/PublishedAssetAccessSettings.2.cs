/*
 * Holds who may see a published asset: public and internal flags plus access-list ids and invited
 * ids, with extension methods converting to and from the meta type.
 */
using ZallaRen.FileStorage;
using System;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class PublishedAssetAccessSettings(
    bool isPublic,
    bool isInternal,
    Guid[] accessLists,
    int[] inviteList)
{
    public bool IsPublic { get; set; } = isPublic;
    public bool IsInternal { get; set; } = isInternal;
    public Guid[] AccessLists { get; } = accessLists;
    public int[] InviteList { get; } = inviteList;
}

public static class PublishAssetAccessExtensions
{
    /// <summary>
    /// Both conversions pass the four values positionally in the same order, so the two
    /// constructors' parameter orders must stay aligned.
    /// </summary>
    public static PublishedAssetAccessSettings ToProperties(this PublishedAssetAccessSettingsMeta s)
        => new(s.IsPublic, s.IsInternal, s.AccessLists, s.InviteList);

    public static PublishedAssetAccessSettingsMeta ToMeta(this PublishedAssetAccessSettings s)
        => new(s.IsPublic, s.IsInternal, s.AccessLists, s.InviteList);
}
