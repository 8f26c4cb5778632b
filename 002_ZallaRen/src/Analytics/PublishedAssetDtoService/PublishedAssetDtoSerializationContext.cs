using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.PublishedAssets;

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    [JsonSourceGenerationOptions(
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(PublishedAsset))]
    [JsonSerializable(typeof(ResourceReferencesDto))]
    [JsonSerializable(typeof(JsonDocument[]))]
    [JsonSerializable(typeof(Dictionary<string, string>))]
    public partial class PublishedAssetDtoSerializationContext
        : JsonSerializerContext
    {
    }
}
