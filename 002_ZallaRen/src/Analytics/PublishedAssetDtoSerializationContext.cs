using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

using ZallaRen.AnalyticsProperties.PublishedAssets;

namespace ZallaRen.Analytics {
    namespace PublishedAssetDtoService {
        [JsonSourceGenerationOptions(
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            PropertyNameCaseInsensitive = true,
            PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate
        )]
        [JsonSerializable(typeof(PublishedAsset))]
        [JsonSerializable(typeof(ResourceReferencesDto))]
        [JsonSerializable(typeof(JsonDocument[]))]
        [JsonSerializable(typeof(Dictionary<string, string>))]
        public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext {
        }
    }

    
}
