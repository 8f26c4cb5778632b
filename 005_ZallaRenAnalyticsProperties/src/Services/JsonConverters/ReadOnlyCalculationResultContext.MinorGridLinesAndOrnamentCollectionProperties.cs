/*
 * Describes two chart-settings types, MinorGridLinesProperties and OrnamentCollectionProperties,
 * to System.Text.Json through this JsonSerializerContext. Each Create_ method first asks whether
 * the options hold a runtime converter for the type. If none is found, it builds object metadata
 * from a parameterless creator, a lazily run property initializer and a direct serialize handler.
 * The MinorGridLinesProperties initializer and handler cover the same four properties, and the
 * handler reuses shared name fields and other type metadata on this context. The public
 * OrnamentCollectionProperties accessor fetches its metadata from Options once and caches it.
 */
#pragma warning disable CS8765 // Nullability of type of parameter doesn't match overridden member (possibly because of nullability attributes).
#pragma warning disable CS8767

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Json;
    using global::System.Text.Json.Nodes;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {

        /// <summary>
        /// Returns the metadata for MinorGridLinesProperties, and either branch ends with this
        /// context recorded as its resolver.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties> Create_MinorGridLinesProperties(JsonSerializerOptions options)
        {
            // When this call returns true, the info it supplies is used as-is and none of the
            // object metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties>
                {
                    // Deserialization creates the instance with the parameterless constructor and
                    // then fills it through the property setters, which is why both
                    // constructor-parameter members are null.
                    ObjectCreator = static () => new ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => MinorGridLinesPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = MinorGridLinesPropertiesSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties>(options, objectInfo);
                // Null leaves number handling to whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both paths, including when the converter branch supplied the info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds one entry for each of the four serialized properties, in declaration order. A
        /// null Converter means the converter is resolved from the options for each property's
        /// type.
        /// </summary>
        private static JsonPropertyInfo[] MinorGridLinesPropertiesPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

            // LineColor has the WPF Color type, whose direct serialization is done by
            // ColorSerializeHandler in the handler below.
            var info0 = new JsonPropertyInfoValues<global::System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)obj).LineColor,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)obj).LineColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties).GetProperty("LineColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Slot 0 holds LineColor. Slots 1 to 3 follow the same pattern for LineWidth,
            // LineDashStyle and ShowGridLines.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info0);

            var info1 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)obj).LineWidth,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)obj).LineWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties).GetProperty("LineWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };

            // LineWidth is a double with no per-property number handling, so quoting or named
            // floating-point values come only from the options.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<double>(options, info1);

            var info2 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)obj).LineDashStyle,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)obj).LineDashStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineDashStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties).GetProperty("LineDashStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), global::System.Array.Empty<global::System.Type>(), null),
            };

            // LineDashStyle keeps the type declared in the Analyses namespace, and its converter
            // is again taken from the options.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(options, info2);

            var info3 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)obj).ShowGridLines,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)obj).ShowGridLines = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShowGridLines",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties).GetProperty("ShowGridLines", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };

            // ShowGridLines completes the array, and the returned length of 4 matches the number
            // of properties written by the handler.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            return properties;
        }

        /// <summary>
        /// A null instance is written as JSON null. Otherwise it writes one object with keys in a
        /// fixed order, for example
        /// {"LineColor":…,"LineWidth":1.5,"LineDashStyle":…,"ShowGridLines":true}.
        /// </summary>
        private void MinorGridLinesPropertiesSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                // Returning here keeps a null value from reaching WriteStartObject, so no empty
                // object is written.
                return;
            }

            writer.WriteStartObject();

            // The property name is written first, and the color value follows from a separate
            // handler.
            writer.WritePropertyName(PropName_LineColor);
            // Calling ColorSerializeHandler directly writes the color without a serializer lookup.
            ColorSerializeHandler(writer, ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)value).LineColor);
            // Utf8JsonWriter.WriteNumber throws ArgumentException for NaN or infinite doubles, so
            // such a LineWidth fails the whole write.
            writer.WriteNumber(PropName_LineWidth, ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)value).LineWidth);
            writer.WritePropertyName(PropName_LineDashStyle);
            // The third argument is this context's LineDashStyle type-info property and not the
            // value being written. Passing it lets JsonSerializer write the value with that
            // metadata.
            JsonSerializer.Serialize(writer, ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)value).LineDashStyle, LineDashStyle);
            // Written last, this matches the order of slot 3 in the property initializer.
            writer.WriteBoolean(PropName_ShowGridLines, ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties)value).ShowGridLines);

            writer.WriteEndObject();
        }
        /// <summary>
        /// The JsonTypeInfo for ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties> OrnamentCollectionProperties
        {
            // The first read resolves the metadata through Options.GetTypeInfo, which reaches the
            // matching Create_ method, and stores it in the backing field. Later reads return the
            // stored instance.
            get => _OrnamentCollectionProperties ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties));
        }
        /// <summary>
        /// Follows the same steps as Create_MinorGridLinesProperties, this time for
        /// OrnamentCollectionProperties.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties> Create_OrnamentCollectionProperties(JsonSerializerOptions options)
        {
            // A converter registered in the options for OrnamentCollectionProperties takes
            // precedence over the object metadata built below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties>
                {
                    // The instance is made with the parameterless constructor and populated
                    // through setters, with no constructor parameters involved.
                    ObjectCreator = static () => new ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => OrnamentCollectionPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = OrnamentCollectionPropertiesSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties>(options, objectInfo);
                // Null defers number handling for this type to the options.
                jsonTypeInfo.NumberHandling = null;
            }

            // Marks this context as the source of the returned metadata, whichever branch produced
            // it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
