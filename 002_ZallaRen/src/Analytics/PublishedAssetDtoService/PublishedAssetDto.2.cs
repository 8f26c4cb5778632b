/*
 * Bundles an asset with its storage path, file metadata and a string resource map; only the asset
 * is fixed after construction.
 */
using ZallaRen.Common;
using ZallaRen.FileStorage;
using System.Collections.Generic;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class PublishedAssetDto(
    Mri path,
    PublishedAsset asset,
    FileMetadata fileMetadata,
    Dictionary<string, string>? resources = null)
{
    public Mri Path { get; set; } = path;
    public Dictionary<string, string> Resources { get; set; } = resources ?? [];
    public PublishedAsset Asset { get; } = asset;
    public FileMetadata FileMetadata { get; set; } = fileMetadata;

    /// <summary>
    /// Replaces FileMetadata with a copy that differs only in Thumbnail, leaving the previous
    /// instance unchanged.
    /// </summary>
    public void SetThumbnail(byte[] thumbnail)
        => FileMetadata = FileMetadata with { Thumbnail = thumbnail };
}
