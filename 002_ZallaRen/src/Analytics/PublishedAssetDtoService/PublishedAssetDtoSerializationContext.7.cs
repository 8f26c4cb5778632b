using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

[JsonSourceGenerationOptions(
PropertyNameCaseInsensitive = true,
PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals)]
[JsonSerializable(typeof(PublishedAsset))]
[JsonSerializable(typeof(ResourceReferencesDto))]
[JsonSerializable(typeof(JsonDocument[]))]
[JsonSerializable(typeof(Dictionary<string, string>))]
public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext { }
