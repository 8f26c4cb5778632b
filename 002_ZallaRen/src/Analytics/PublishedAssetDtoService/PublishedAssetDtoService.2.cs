/*
 * Fetches published assets and their resources through the web connector, joins them with storage
 * metadata into a PublishedAssetDto, and writes DTOs back to storage. Resources travel as base64
 * strings wrapping UTF-8 JSON: ToResource builds them on save and ReadResource decodes them on
 * load. Reads and writes use two static option sets, each extending its configurator's resolver
 * with the generated context.
 */
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class PublishedAssetDtoService(IStorageRepository storage, IWebConnector webConnector, ILogger logger)
{
    private readonly IStorageRepository m_storage = storage;
    private readonly IWebConnector m_webConnector = webConnector;
    private readonly ILogger m_logger = logger;

    public async Task<PublishedAssetDto> GetAssetWithResources(Mri path)
    {
        var query = new QueryBuilder("ClientsFile")
            .AddParameter("a", "get")
            .AddParameter("id", path.Id)
            .AddParameter("get_resources", "1")
            .Build();

        // The response is a JSON array expected to hold the asset at index 0 and the resource map
        // at index 1; a shorter array throws IndexOutOfRangeException.
        var res = await m_webConnector.DownloadJsonAsync<JsonDocument[]>(query, new JsonRequestData(options: ReadOptions)).ConfigureAwait(false);
        var asset = JsonSerializer.Deserialize<PublishedAsset>(res[0], ReadOptions)
            ?? throw new InvalidOperationException("Failed to deserialize asset.");
        // A null result here is replaced by an empty dictionary in the DTO constructor.
        var resources = JsonSerializer.Deserialize<Dictionary<string, string>>(res[1], ReadOptions);
        // Single throws unless exactly one metadata task comes back for the one path.
        var meta = await m_storage.LoadMetadata([path]).Single().ConfigureAwait(false);
        return new(path, asset, meta, resources);
    }

    public async Task<byte[]> GetThumbnailForResource(string assetId, string chartId)
    {
        var resourceId = chartId.ThumbnailResource();
        var query = new QueryBuilder("ClientsFile")
            .AddParameter("a", "get_asset_resources")
            .AddParameter("id", assetId)
            .AddParameter("resource_ids", resourceId)
            .Build();

        var res = await m_webConnector.DownloadJsonAsync<JsonDocument[]>(query, new JsonRequestData(options: ReadOptions)).ConfigureAwait(false);
        // An empty response means no thumbnail and yields an empty byte array rather than an
        // error.
        if (res is { Length: 0 })
            return [];
        var resources = JsonSerializer.Deserialize<Dictionary<string, string>>(res[0], ReadOptions) ?? throw new InvalidOperationException("No content");
        // The indexer throws KeyNotFoundException when the map lacks the requested id; the found
        // value is base64 JSON decoded into bytes.
        return ReadResource<byte[]>(resources[resourceId]);
    }

    public async Task Save(PublishedAssetDto info)
    {
        try
        {
            var jsonString = JsonSerializer.Serialize(info.Asset, WriteOptions);
            var jsonBytes = Encoding.UTF8.GetBytes(jsonString);
            var resources = info.Resources;
            // The payload carries the UTF-8 JSON, its byte length, and the whole resource map as
            // one base64 JSON string, or null when the map is empty.
            await m_storage.WriteFile(info.Path, [jsonBytes, jsonBytes.Length, resources.Count > 0 ? ToResource(resources) : null],
                    info.FileMetadata, true).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, $"Failed to save published asset {info.Path}");
            // A bare throw keeps the original stack trace after logging.
            throw;
        }
    }

    private static string ToResource<T>(T obj)
        => Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(obj, WriteOptions)));

    /// <summary>
    /// Reverses ToResource step by step: base64 to bytes, bytes to UTF-8 JSON, JSON to T with web
    /// defaults; a dictionary written as {"a":"b"} comes back as the same single pair.
    /// </summary>
    public static T? ReadResource<T>(string base64Data)
    {
        var data = Convert.FromBase64String(base64Data);
        var json = Encoding.UTF8.GetString(data);
        return JsonSerializer.Deserialize<T>(json, JsonSerializerOptions.Web);
    }

    private static readonly JsonSerializerOptions ReadOptions = CreateReadOptions();
    private static readonly JsonSerializerOptions WriteOptions = CreateWriteOptions();

    private static JsonSerializerOptions CreateReadOptions()
    {
        var options = ReadJsonConfigurator.CreateOptions();
        // Combine consults resolvers in order, so the configurator's resolver wins and the
        // generated context covers only types it does not handle.
        options.TypeInfoResolver = JsonTypeInfoResolver.Combine(options.TypeInfoResolver!, PublishedAssetDtoSerializationContext.Default);
        return options;
    }

    private static JsonSerializerOptions CreateWriteOptions()
    {
        var options = WriteJsonConfigurator.CreateOptions();
        options.TypeInfoResolver = JsonTypeInfoResolver.Combine(options.TypeInfoResolver!, PublishedAssetDtoSerializationContext.Default);
        return options;
    }
}
