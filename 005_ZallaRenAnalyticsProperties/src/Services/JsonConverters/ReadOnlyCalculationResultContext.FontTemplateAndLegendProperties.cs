/*
 * Writes FontTemplateProperties as JSON and builds the serialization metadata for LegendProperties
 * within a System.Text.Json serializer context. The font writer emits one JSON object and hands
 * nested values such as the margin, font attributes and color to sibling handlers. The
 * LegendProperties property fetches its type info from Options and caches it in a field.
 * Create_LegendProperties builds that info from a parameterless constructor and a property
 * initializer.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
	private void FontTemplatePropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties? value)
	{
		// A null instance is written as a JSON null literal instead of an object.
		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}

		writer.WriteStartObject();
		writer.WriteBoolean(PropName_UniformMargin, value.UniformMargin);
		// Nested values need the property name written first, and then the delegated handler
		// writes the value; scalars such as UniformMargin and FontSize use the combined
		// name-and-value writers.
		writer.WritePropertyName(PropName_Margin);
		ThicknessSerializeHandler(writer, value.Margin);
		writer.WritePropertyName(PropName_FontStyle);
		FontStyleSerializeHandler(writer, value.FontStyle);
		writer.WritePropertyName(PropName_FontWeight);
		FontWeightSerializeHandler(writer, value.FontWeight);
		writer.WritePropertyName(PropName_FontStretch);
		FontStretchSerializeHandler(writer, value.FontStretch);
		writer.WritePropertyName(PropName_FontFamily);
		FontFamilySerializeHandler(writer, value.FontFamily);
		writer.WriteNumber(PropName_FontSize, value.FontSize);
		writer.WritePropertyName(PropName_SelectedFontUnit);
		// The font unit goes through the general serializer with the FontUnit type info instead of
		// a direct handler, so whatever converter that info carries applies.
		global::System.Text.Json.JsonSerializer.Serialize(writer, value.SelectedFontUnit, FontUnit);
		writer.WritePropertyName(PropName_TextColor);
		ColorSerializeHandler(writer, value.TextColor);
		// The order of the writes above fixes the order of the keys in the JSON output.
		writer.WriteEndObject();
	}

	/// <summary>
	/// Defines the source generated JSON serialization contract metadata for a given type.
	/// </summary>
	public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties> LegendProperties => _LegendProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties));

	private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties> Create_LegendProperties(global::System.Text.Json.JsonSerializerOptions options)
	{
		// Metadata is built here only when the helper yields no type info for a runtime custom
		// converter; otherwise the returned info is used as is.
		if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties> jsonTypeInfo))
		{
			global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties>
			{
				// Deserialization creates instances through the parameterless constructor and then
				// sets properties, since no parameterized constructor is supplied.
				ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties(),
				ObjectWithParameterizedConstructorCreator = null,
				PropertyMetadataInitializer = _ => LegendPropertiesPropInit(options),
				ConstructorParameterMetadataInitializer = null,
				ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
				SerializeHandler = LegendPropertiesSerializeHandler
			};

			jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties>(options, objectInfo);
			// A null number handling leaves number reading and writing to the options' setting.
			jsonTypeInfo.NumberHandling = null;
		}


		// Both paths mark this context as the originating resolver of the returned type info.
		jsonTypeInfo.OriginatingResolver = this;
		return jsonTypeInfo;
	}
}
