/*
 * Loads and saves published assets. The web connector queries the ClientsFile endpoint for the
 * asset JSON, resource references and single resources, while the storage repository supplies file
 * metadata and performs the write. Resources travel as Base64 of UTF-8 JSON: ToResource encodes
 * the whole bag on save, and ReadResource decodes one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class PublishedAssetDtoService
{
    /// <summary>
    /// Add this when using the fancy json context so we use the not-super-optimized reader that
    /// also supports custom converters.
    /// </summary>
    private static readonly JsonSerializerOptions ReadOptions = CreateReadOptions();
    private static readonly JsonSerializerOptions WriteOptions = CreateWriteOptions();

    private static JsonSerializerOptions CreateReadOptions()
    {
        var options = ReadJsonConfigurator.CreateOptions();
        // Combine asks the resolvers in order, so the configurator's resolver wins, and the
        // generated context only supplies types the configurator does not handle.
        options.TypeInfoResolver = JsonTypeInfoResolver.Combine(
            options.TypeInfoResolver,
            PublishedAssetDtoSerializationContext.Default);
        return options;
    }

    private static JsonSerializerOptions CreateWriteOptions()
    {
        var options = WriteJsonConfigurator.CreateOptions();
        options.TypeInfoResolver = JsonTypeInfoResolver.Combine(
            options.TypeInfoResolver,
            PublishedAssetDtoSerializationContext.Default);
        return options;
    }

    public PublishedAssetDtoService(IStorageRepository storage, IWebConnector webConnector, ILogger logger)
    {
        m_storage = storage;
        m_webConnector = webConnector;
        m_logger = logger;
    }

    public async Task<PublishedAssetDto> GetAssetWithResources(Mri path)
    {
        var url = new QueryBuilder("ClientsFile")
            .AddParameter("a", "get")
            .AddParameter("id", path.Id)
            .AddParameter("get_resource_references", "1")
            .Build();
        // The server answers with a JSON array: element 0 holds the asset and element 1 the
        // resource references.
        var response = await m_webConnector.DownloadJsonAsync<JsonDocument[]>(url, new JsonRequestData(options: ReadOptions))
            .ConfigureAwait(false);

        var asset = JsonSerializer.Deserialize<PublishedAsset>(response[0], ReadOptions)
            ?? throw new InvalidOperationException("Failed to deserialize asset.");
        // A null result leaves ResourceReferences null on the returned dto instead of failing.
        var resources = JsonSerializer.Deserialize<ResourceReferencesDto>(response[1], ReadOptions);
        // One path goes in, so Single expects exactly one metadata task and throws otherwise.
        var fileMetadata = await m_storage.LoadMetadata([path], CachePreference.DownloadIfOlder).Single().ConfigureAwait(false);

        return new PublishedAssetDto(path, asset, fileMetadata, resources?.References);
    }

    public async Task<Dictionary<string, string>> GetAssetResources(Mri path, IEnumerable<string> resourceIds)
    {
        var url = new QueryBuilder("ClientsFile")
            .AddParameter("a", "get_asset_resources")
            .AddParameter("id", path.Id)
            .AddParameter("resource_ids", resourceIds.JoinStrings(","))
            .Build();
        var json = await m_webConnector.DownloadJsonAsync<JsonDocument[]>(url, new JsonRequestData(options: ReadOptions)).ConfigureAwait(false);
        // Only the first element is read, and a JSON null there yields an empty dictionary.
        return JsonSerializer.Deserialize<Dictionary<string, string>>(json[0], ReadOptions) ?? new Dictionary<string, string>();
    }

    public async Task<byte[]> GetThumbnailForResource(string assetId, string chartId)
    {
        // The same derived id is used both in the query and to pick the entry out of the response.
        var resourceId = chartId.ThumbnailResource();
        var url = new QueryBuilder("ClientsFile")
            .AddParameter("a", "get_asset_resources")
            .AddParameter("id", assetId)
            .AddParameter("resource_ids", resourceId)
            .Build();
        var json = await m_webConnector.DownloadJsonAsync<JsonDocument[]>(url, new JsonRequestData(options: ReadOptions)).ConfigureAwait(false);

        // If no thumbnail is available, the server won't return an object (not even empty, just nothing)
        if (json is { Length: 0 })
        {
            // Returns a zero-length array rather than throwing, so callers can test Length for a
            // missing thumbnail.
            return Array.Empty<byte>();
        }

        var content = JsonSerializer.Deserialize<Dictionary<string, string>>(json[0], ReadOptions)
                      ?? throw new InvalidOperationException("No content");
        // The entry is decoded twice, because a byte[] is itself written as a Base64 string inside
        // the JSON. An id missing from the dictionary throws KeyNotFoundException.
        return ReadResource<byte[]>(content[resourceId]);
    }

    public async Task Save(PublishedAssetDto info)
    {
        try
        {
            var baseDocument = JsonSerializer.Serialize(info.Asset, WriteOptions);
            var documentData = Encoding.UTF8.GetBytes(baseDocument);
            var resources = info.Resources;

            // Storage gets a positional array of the document bytes, their count, the encoded
            // resource bag (null when empty) and the comma-joined reference ids (null when
            // absent).
            await m_storage.WriteFile(
                    info.Path,
                    [documentData, documentData.Length, resources.Count > 0 ? ToResource(resources) : null, info.ResourceReferences?.JoinStrings(",")],
                    info.FileMetadata,
                    true)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // The error is logged with the path, and throw rethrows the original exception with
            // its stack intact.
            m_logger.LogError(ex, $"Failed to save published asset {info.Path}");
            throw;
        }
    }

    /// <summary>Convert an object to text that can be put into a resource, i.e. string that accepts all unicode.</summary>
    /// <typeparam name="T">Type of the resource.</typeparam>
    private static string ToResource<T>(T obj) => Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(obj, WriteOptions)));

    /// <summary>
    /// Reading uses the built-in web defaults instead of ReadOptions: camelCase names matched
    /// case-insensitively, without the custom converters.
    /// </summary>
    public static T ReadResource<T>(string base64Data) => JsonSerializer.Deserialize<T>(Encoding.UTF8.GetString(Convert.FromBase64String(base64Data)), JsonSerializerOptions.Web)!;

    private readonly IStorageRepository m_storage;
    private readonly IWebConnector m_webConnector;
    private readonly ILogger m_logger;
}
