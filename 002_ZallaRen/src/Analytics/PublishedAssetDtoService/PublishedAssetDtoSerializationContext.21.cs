#nullable enable annotations
#nullable disable warnings

using ZallaRen.Analytics.PublishedAssetDtoService;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true, PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals)]
    [JsonSerializable(typeof(PublishedAsset))]
    [JsonSerializable(typeof(ResourceReferencesDto))]
    [JsonSerializable(typeof(JsonDocument[]))]
    [JsonSerializable(typeof(Dictionary<string, string>))]
    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext
    {
    }
}
