/*
 * Bundles a published asset with its storage path, file metadata, optional resource reference ids
 * and a bag of named text resources. The service returns it on load and takes it on save.
 */
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.FileStorage;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class PublishedAssetDto(Mri path, PublishedAsset asset, FileMetadata fileMetadata, List<string>? resourceReferences = null, Dictionary<string, string>? resources = null)
{
    public Mri Path { get; set; } = path;

    /// <summary>Bag of serialized data that can later be opened by specialized readers.</summary>
    public Dictionary<string, string> Resources { get; set; } = resources ?? new Dictionary<string, string>();
    public PublishedAsset Asset { get; } = asset;
    public FileMetadata FileMetadata { get; set; } = fileMetadata;
    public List<string>? ResourceReferences { get; set; } = resourceReferences;

    /// <summary>
    /// The with expression builds a new metadata value carrying the thumbnail and assigns it back,
    /// so other holders of the old value don't see the change.
    /// </summary>
    public void SetThumbnail(byte[] thumbnail) => FileMetadata = FileMetadata with { Thumbnail = thumbnail };
}
