using ZallaRen.AnalyticsProperties.GeneralLedgers;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.AnalyticsProperties.Taxonomies;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

[JsonSourceGenerationOptions(PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(PublishedAsset))]
[JsonSerializable(typeof(ResourceReferencesDto))]
[JsonSerializable(typeof(JsonDocument[]))]
[JsonSerializable(typeof(Dictionary<string, string>))]
public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext
{
}
