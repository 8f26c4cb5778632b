using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate)]
    [JsonSerializable(typeof(PublishedAsset))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.PublishedAssets.ResourceReferencesDto))]
    [JsonSerializable(typeof(JsonDocument[]))]
    [JsonSerializable(typeof(Dictionary<string, string>))]
    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext
    {
    }
}
