/*
 * Supplies System.Text.Json metadata for pie chart presentation settings and their properties,
 * along with a direct writer for label properties. Each public type-info property fetches its
 * JsonTypeInfo from Options on first access and keeps it in a backing field. The Create_ methods
 * build object metadata only when no runtime custom converter is registered for the type. The
 * serialize handlers write straight to a Utf8JsonWriter, passing nested objects to other handlers
 * of this partial context and some values to JsonSerializer with this context's type infos.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using PieChart = ZallaRen.AnalyticsProperties.Analyses.PieChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
	#region [ PIE CHART - PieChartPresentationSettings ]
	/// <summary>
	/// Stores the resolved info in the backing field, so later reads skip Options.GetTypeInfo.
	/// </summary>
	public JsonTypeInfo<PieChart.PieChartPresentationSettings> PieChartPresentationSettings => _PieChartPresentationSettings ?? (_PieChartPresentationSettings = (JsonTypeInfo<PieChart.PieChartPresentationSettings>)Options.GetTypeInfo(typeof(PieChart.PieChartPresentationSettings)));
	private JsonTypeInfo<PieChart.PieChartPresentationSettings> Create_PieChartPresentationSettings(JsonSerializerOptions options)
	{
		// If options hold a custom converter for this type, its type info is used and the metadata
		// below is never built.
		if (!TryGetTypeInfoForRuntimeCustomConverter<PieChart.PieChartPresentationSettings>(options, out JsonTypeInfo<PieChart.PieChartPresentationSettings> jsonTypeInfo))
		{
			// There is no parameterless creator, so deserialization must build the object through
			// the one-argument constructor, with args[0] filled from the parameter described in
			// PieChartPresentationSettingsCtorParamInit.
			JsonObjectInfoValues<PieChart.PieChartPresentationSettings> objectInfo = new JsonObjectInfoValues<PieChart.PieChartPresentationSettings>
			{
				ObjectWithParameterizedConstructorCreator = args => new PieChart.PieChartPresentationSettings((PieChart.PieChartProperties)args[0]),
				PropertyMetadataInitializer = _ => PieChartPresentationSettingsPropInit(options),
				ConstructorParameterMetadataInitializer = PieChartPresentationSettingsCtorParamInit,
				ConstructorAttributeProviderFactory = () => typeof(PieChart.PieChartPresentationSettings).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { typeof(PieChart.PieChartProperties) }, null),
				SerializeHandler = PieChartPresentationSettingsSerializeHandler
			};

			jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
			// A null value here means this type's number handling falls back to the options'
			// setting.
			jsonTypeInfo.NumberHandling = null;
		}

		// Set on both paths so either kind of type info records this context as its resolver.
		jsonTypeInfo.OriginatingResolver = this;
		return jsonTypeInfo;
	}

	private static JsonPropertyInfo[] PieChartPresentationSettingsPropInit(JsonSerializerOptions options)
	{
		// There is a single entry because Properties is the only member described. Its Setter is
		// null, so when reading JSON its value can come only through the constructor.
		JsonPropertyInfo[] properties = new JsonPropertyInfo[1];

		var info0 = new JsonPropertyInfoValues<PieChart.PieChartProperties>
		{
			IsProperty = true,
			IsPublic = true,
			IsVirtual = false,
			DeclaringType = typeof(PieChart.PieChartPresentationSettings),
			Converter = null,
			Getter = static obj => ((PieChart.PieChartPresentationSettings)obj).Properties,
			Setter = null,
			IgnoreCondition = null,
			HasJsonInclude = false,
			IsExtensionData = false,
			NumberHandling = null,
			PropertyName = "Properties",
			JsonPropertyName = null,
			AttributeProviderFactory = () => typeof(PieChart.PieChartPresentationSettings).GetProperty("Properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(PieChart.PieChartProperties), Array.Empty<Type>(), null),
		};

		properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
		return properties;
	}

	private void PieChartPresentationSettingsSerializeHandler(Utf8JsonWriter writer, PieChart.PieChartPresentationSettings value)
	{
		// A null settings object is written as a JSON null literal and not as an empty object.
		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}

		writer.WriteStartObject();
		// The nested value is written by PieChartPropertiesSerializeHandler, which also handles a
		// null Properties value.
		writer.WritePropertyName(PropName_Properties);
		PieChartPropertiesSerializeHandler(writer, value.Properties);
		writer.WriteEndObject();
	}

	private static JsonParameterInfoValues[] PieChartPresentationSettingsCtorParamInit() => new JsonParameterInfoValues[]
	{
		new JsonParameterInfoValues
		{
			// System.Text.Json matches constructor parameters to properties by name, ignoring
			// case, so this must correspond to the Properties property for the JSON value to reach
			// the constructor. IsNullable allows a null value to be passed.
			Name = "properties",
			ParameterType = typeof(PieChart.PieChartProperties),
			Position = 0,
			HasDefaultValue = false,
			DefaultValue = null,
			IsNullable = true,
		}
	};
	#endregion

	#region [ PIE CHART - PieChartProperties ]
	public JsonTypeInfo<PieChart.PieChartProperties> PieChartProperties => _PieChartProperties ?? (_PieChartProperties = (JsonTypeInfo<PieChart.PieChartProperties>)Options.GetTypeInfo(typeof(PieChart.PieChartProperties)));
	private JsonTypeInfo<PieChart.PieChartProperties> Create_PieChartProperties(JsonSerializerOptions options)
	{
		if (!TryGetTypeInfoForRuntimeCustomConverter<PieChart.PieChartProperties>(options, out JsonTypeInfo<PieChart.PieChartProperties> jsonTypeInfo))
		{
			JsonObjectInfoValues<PieChart.PieChartProperties> objectInfo = new JsonObjectInfoValues<PieChart.PieChartProperties>
			{
				ObjectCreator = () => new PieChart.PieChartProperties(),
				PropertyMetadataInitializer = _ => PieChartPropertiesPropInit(options),
				ConstructorAttributeProviderFactory = () => typeof(PieChart.PieChartProperties).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
				SerializeHandler = PieChartPropertiesSerializeHandler
			};

			jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
			jsonTypeInfo.NumberHandling = null;
		}

		jsonTypeInfo.OriginatingResolver = this;
		return jsonTypeInfo;
	}
	#endregion

	/// <summary>
	/// Writes every label member in a fixed order and writes a null label as JSON null. Border and
	/// Font go through their own handlers. Alignment and text mode are passed to JsonSerializer so
	/// that the converters attached to those type infos are applied.
	/// </summary>
	private void LabelPropertiesSerializeHandler(Utf8JsonWriter writer, PieChart.LabelProperties value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}

		writer.WriteStartObject();
		// - IsInside
		writer.WriteBoolean(PropName_IsInside, value.IsInside);
		// - Border
		writer.WritePropertyName(PropName_Border);
		BorderPropertiesSerializeHandler(writer, value.Border);
		// - UseCustomDistance
		writer.WriteBoolean(PropName_UseCustomDistance, value.UseCustomDistance);
		// - Distance
		writer.WriteNumber(PropName_Distance, value.Distance);
		// - TextOutputWithSuffix
		writer.WriteString(PropName_TextOutputWithSuffix, value.TextOutputWithSuffix);
		// - Font
		writer.WritePropertyName(PropName_Font);
		FontPropertiesSerializeHandler(writer, value.Font);
		// - DefaultTextAlignment
		writer.WritePropertyName(PropName_DefaultTextAlignment);
		// DefaultTextAlignment uses the nullable type info, while TextAlignment further down uses
		// the non-nullable one.
		JsonSerializer.Serialize(writer, value.DefaultTextAlignment, NullableTextAlignment);
		// - TextOutput
		writer.WriteString(PropName_TextOutput, value.TextOutput);
		// - TextSuffixOutput
		writer.WriteString(PropName_TextSuffixOutput, value.TextSuffixOutput);
		// - TextMode
		writer.WritePropertyName(PropName_TextMode);
		JsonSerializer.Serialize(writer, value.TextMode, TextMode);
		// - Text
		writer.WriteString(PropName_Text, value.Text);
		// - UseCustomTextAlignment
		writer.WriteBoolean(PropName_UseCustomTextAlignment, value.UseCustomTextAlignment);
		// - TextAlignment
		writer.WritePropertyName(PropName_TextAlignment);
		JsonSerializer.Serialize(writer, value.TextAlignment, TextAlignment);
		writer.WriteEndObject();
	}
}
