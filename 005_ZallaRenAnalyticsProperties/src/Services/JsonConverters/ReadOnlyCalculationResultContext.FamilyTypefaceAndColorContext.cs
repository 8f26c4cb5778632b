/*
 * Supplies System.Text.Json metadata for the WPF FamilyTypeface and ColorContext types, so these
 * can go through ReadOnlyCalculationResultContext without reflection-based discovery. Each Create_
 * method first defers to a custom converter registered on the options. Otherwise it builds object
 * metadata from a creator, a lazy property initializer and a direct serialize handler. The handler
 * writes JSON itself using the same property layout the initializer describes.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using System.Text.Json.Serialization;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
	public System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Media.FamilyTypeface> FamilyTypeface
	{
		// The ??= caches the first lookup, so only the first access asks Options to resolve the
		// type, and later calls reuse that instance.
		get => _FamilyTypeface ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Media.FamilyTypeface>)Options.GetTypeInfo(typeof(global::System.Windows.Media.FamilyTypeface));
	}

	private System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Media.FamilyTypeface> Create_FamilyTypeface(global::System.Text.Json.JsonSerializerOptions options)
	{
		// A converter registered on the options takes precedence; when one exists, the object
		// metadata below is skipped entirely.
		if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Windows.Media.FamilyTypeface>(options, out var jsonTypeInfo))
		{
			var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::System.Windows.Media.FamilyTypeface>
			{
				// Reading needs this public parameterless constructor to create an empty instance
				// before setting properties.
				ObjectCreator = static () => new global::System.Windows.Media.FamilyTypeface(),
				ObjectWithParameterizedConstructorCreator = null,
				PropertyMetadataInitializer = _ => FamilyTypefacePropInit(options),
				ConstructorParameterMetadataInitializer = null,
				ConstructorAttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetConstructor(
					global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic,
					binder: null,
					global::System.Array.Empty<global::System.Type>(),
					modifiers: null),
				SerializeHandler = FamilyTypefaceSerializeHandler
			};

			jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::System.Windows.Media.FamilyTypeface>(options, objectInfo);
			// Null means no type-level override, so number handling falls back to what the options
			// specify.
			jsonTypeInfo.NumberHandling = null;
		}

		// This is set in both branches, so even converter-backed metadata is tagged as coming from
		// this context.
		jsonTypeInfo.OriginatingResolver = this;
		return jsonTypeInfo;
	}

	private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Media.ColorContext> Create_ColorContext(global::System.Text.Json.JsonSerializerOptions options)
	{
		if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Windows.Media.ColorContext>(options, out var jsonTypeInfo))
		{
			var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::System.Windows.Media.ColorContext>
			{
				// With no creator of either kind, the metadata cannot build a ColorContext, so
				// deserializing one fails while writing still works.
				ObjectCreator = null,
				ObjectWithParameterizedConstructorCreator = null,
				PropertyMetadataInitializer = _ => ColorContextPropInit(options),
				ConstructorParameterMetadataInitializer = null,
				ConstructorAttributeProviderFactory = null,
				SerializeHandler = ColorContextSerializeHandler
			};

			jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::System.Windows.Media.ColorContext>(options, objectInfo);
			jsonTypeInfo.NumberHandling = null;
		}

		jsonTypeInfo.OriginatingResolver = this;
		return jsonTypeInfo;
	}

	private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ColorContextPropInit(global::System.Text.Json.JsonSerializerOptions options)
	{
		// The array is sized for ProfileUri, the only property exposed.
		var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[1];

		var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Uri>
		{
			IsProperty = true,
			IsPublic = true,
			IsVirtual = false,
			DeclaringType = typeof(global::System.Windows.Media.ColorContext),
			Converter = null,
			Getter = static obj => ((global::System.Windows.Media.ColorContext)obj).ProfileUri,
			Setter = null,
			IgnoreCondition = null,
			HasJsonInclude = false,
			IsExtensionData = false,
			NumberHandling = null,
			PropertyName = "ProfileUri",
			JsonPropertyName = null,
			AttributeProviderFactory = static () => typeof(global::System.Windows.Media.ColorContext).GetProperty("ProfileUri", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Uri), global::System.Array.Empty<global::System.Type>(), null)
		};

		properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Uri>(options, info0);
		return properties;
	}

	private void ColorContextSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Windows.Media.ColorContext value)
	{
		// A null ColorContext becomes a JSON null literal rather than an empty object.
		if (value is null)
		{
			writer.WriteNullValue();
			return;
		}

		writer.WriteStartObject();
		writer.WritePropertyName(PropName_ProfileUri);
		// The Uri value goes through the serializer with the Uri metadata member, so its converter
		// controls the format, giving output like {"ProfileUri": ...}.
		global::System.Text.Json.JsonSerializer.Serialize(writer, value.ProfileUri, Uri);
		writer.WriteEndObject();
	}
}
