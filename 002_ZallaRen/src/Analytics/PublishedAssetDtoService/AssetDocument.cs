/*
 * Holds an asset document's embedded data as one XML string.
 */
namespace ZallaRen.Analytics.PublishedAssetDtoService;

public record AssetDocument(string EmbeddedDataXml);
