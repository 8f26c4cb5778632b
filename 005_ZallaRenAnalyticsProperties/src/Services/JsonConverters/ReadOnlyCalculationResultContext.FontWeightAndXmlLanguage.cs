/*
 * Builds System.Text.Json metadata for the WPF types FontWeight, HorizontalAlignment, XmlLanguage
 * and CharacterMetrics. Each Create_ method first calls TryGetTypeInfoForRuntimeCustomConverter.
 * Only when that call yields no type info does the method build object metadata from a property
 * initializer and a serialize handler, or enum value metadata. On both paths the context is then
 * stamped as the type info's OriginatingResolver. The public properties get their type info from
 * Options.GetTypeInfo on first access and cache it in a backing field.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver {

    private JsonTypeInfo<FontWeight> Create_FontWeight(JsonSerializerOptions options) {
        // When this lookup succeeds, its type info is used as is and the metadata below is
        // skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Windows.FontWeight>(options, out JsonTypeInfo<FontWeight> jsonTypeInfo)) {
            // FontWeight is a struct, so the object creator returns default(FontWeight). The
            // constructor lookup asks for one with no parameters.
            JsonObjectInfoValues<FontWeight> objectInfo = new() {
                ObjectCreator = static () => default(FontWeight),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => FontWeightPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(FontWeight).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<Type>(), modifiers: null),
                SerializeHandler = FontWeightSerializeHandler
            };

            // Setting NumberHandling to null leaves number handling to the options rather than
            // fixing it per type.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<FontWeight>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // This runs on both branches, so even a type info from the lookup above reports this
        // context as its resolver.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    private static JsonPropertyInfo[] FontWeightPropInit(JsonSerializerOptions options) {
        // An empty array gives FontWeight no JSON properties, so nothing of its value is read or
        // written through property metadata.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[0];
        return properties;
    }

    /// <summary>
    /// Whatever the weight is, the output is always the empty object {}, because the value is never
    /// read.
    /// </summary>
    private void FontWeightSerializeHandler(Utf8JsonWriter writer, FontWeight value) {
        writer.WriteStartObject();
        writer.WriteEndObject();
    }

    /// <summary>The JsonTypeInfo for <see cref="HorizontalAlignment"/>.</summary>
    public JsonTypeInfo<HorizontalAlignment> HorizontalAlignment => _HorizontalAlignment ??= (JsonTypeInfo<HorizontalAlignment>)Options.GetTypeInfo(typeof(global::System.Windows.HorizontalAlignment));

    /// <summary>
    /// Unlike the object types in this file, HorizontalAlignment gets value metadata, and the
    /// library's enum converter does its reading and writing.
    /// </summary>
    private JsonTypeInfo<System.Windows.HorizontalAlignment> Create_HorizontalAlignment(JsonSerializerOptions options) {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Windows.HorizontalAlignment>(options, out JsonTypeInfo<HorizontalAlignment> jsonTypeInfo)) {
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<System.Windows.HorizontalAlignment>(options, JsonMetadataServices.GetEnumConverter<global::System.Windows.HorizontalAlignment>(options));
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>The JsonTypeInfo for <see cref="XmlLanguage"/>.</summary>
    public JsonTypeInfo<XmlLanguage> XmlLanguage => _XmlLanguage ??= (JsonTypeInfo<XmlLanguage>)Options.GetTypeInfo(typeof(global::System.Windows.Markup.XmlLanguage));

    private JsonTypeInfo<System.Windows.Markup.XmlLanguage> Create_XmlLanguage(JsonSerializerOptions options) {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Windows.Markup.XmlLanguage>(options, out JsonTypeInfo<XmlLanguage> jsonTypeInfo)) {
            // ObjectCreator is null, so this metadata gives the serializer no way to construct an
            // XmlLanguage. Deserialization cannot produce one from it.
            JsonObjectInfoValues<XmlLanguage> objectInfo = new() {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => XmlLanguagePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = null,
                SerializeHandler = XmlLanguageSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<XmlLanguage>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static JsonPropertyInfo[] XmlLanguagePropInit(JsonSerializerOptions options) {
        // The array has exactly one slot, because IetfLanguageTag is the only member described for
        // XmlLanguage.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[1];

        // The getter reads IetfLanguageTag, and the setter is null, so the property is written on
        // serialization but never assigned on deserialization.
        var info20 = new JsonPropertyInfoValues<string> {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(XmlLanguage),
            Converter = null,
            Getter = static obj => ((XmlLanguage)obj).IetfLanguageTag,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IetfLanguageTag",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::System.Windows.Markup.XmlLanguage).GetProperty("IetfLanguageTag", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<Type>(), modifiers: null)
        };
        // This property info uses the converter the options give for string, because Converter is
        // null above.
        properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info20);

        return properties;
    }

    /// <summary>
    /// The handler writes the JSON directly and does not go through the property metadata built
    /// above. It must emit the same single property so that both paths agree.
    /// </summary>
    private void XmlLanguageSerializeHandler(Utf8JsonWriter writer, XmlLanguage value) {
        // A null reference becomes a JSON null literal instead of an object. The handler returns
        // at once, so no property access happens on null.
        if (value is null) {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        // A language whose tag is "en-US" is written as an object with one string member, under
        // the name held in PropName_IetfLanguageTag, whose value is "en-US".
        writer.WriteString(PropName_IetfLanguageTag, value.IetfLanguageTag);
        writer.WriteEndObject();
    }

    /// <summary>The JsonTypeInfo for <see cref="CharacterMetrics"/>.</summary>
    public JsonTypeInfo<CharacterMetrics> CharacterMetrics => _CharacterMetrics ??= (JsonTypeInfo<CharacterMetrics>)Options.GetTypeInfo(typeof(global::System.Windows.Media.CharacterMetrics));

    private JsonTypeInfo<System.Windows.Media.CharacterMetrics> Create_CharacterMetrics(JsonSerializerOptions options) {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Windows.Media.CharacterMetrics>(options, out JsonTypeInfo<CharacterMetrics> jsonTypeInfo)) {
            // The object creator calls the parameterless constructor of CharacterMetrics, so a new
            // instance can be made before its properties are filled.
            JsonObjectInfoValues<CharacterMetrics> objectInfo = new() {
                ObjectCreator = static () => new CharacterMetrics(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => CharacterMetricsPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(CharacterMetrics).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<Type>(), modifiers: null),
                SerializeHandler = CharacterMetricsSerializeHandler
            };

            // Property metadata comes from CharacterMetricsPropInit and output comes from
            // CharacterMetricsSerializeHandler, both given in objectInfo above.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<CharacterMetrics>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // This stamps the context as the resolver here too, as it does for the other types.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
