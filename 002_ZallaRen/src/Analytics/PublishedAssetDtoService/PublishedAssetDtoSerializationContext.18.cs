using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
	// We need another set of serialization context because source-generated serialization doesn't provide first-class polymorphic serialization
	// https://github.com/dotnet/runtime/issues/76177

	[JsonSerializable(typeof(PublishedAsset))]
	[JsonSerializable(typeof(ResourceReferencesDto))]
	[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true, PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals)]
	[JsonSerializable(typeof(JsonDocument[]))]
	[JsonSerializable(typeof(Dictionary<string, string>))]
	public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext { }
}
