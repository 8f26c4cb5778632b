/*
 * Describes how three bar-chart settings types are written as JSON, and how the JSON type metadata
 * for them is built and cached. Each public type-info property is resolved once through Options
 * and then cached, and each Create_ method builds the metadata itself unless a runtime custom
 * converter is found. The built metadata points at a property-list initializer for reads and at a
 * handwritten serialize handler for writes. Both serialize handlers share the PropName_ names and
 * delegate colors to ColorSerializeHandler and the mode enum to the ColumnSeparatorMode type info,
 * so the key order and key names stay identical across both shapes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes a ColumnSeparatorProperties as one JSON object with four keys in a fixed order:
        /// UseCustomSeparator, SeparatorColor, SeparatorWidth and SeparatorMode. A null instance
        /// becomes a JSON null rather than an empty object, so a missing nested value round-trips
        /// as null.
        /// </summary>
        private void ColumnSeparatorPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorProperties? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // WriteBoolean emits the key and the value in one call, so no separate
            // WritePropertyName is needed here, unlike the color and mode keys below.
            writer.WriteBoolean(PropName_UseCustomSeparator, value.UseCustomSeparator);
            writer.WritePropertyName(PropName_SeparatorColor);
            // The property name is already written, so ColorSerializeHandler must write exactly
            // one JSON value, or the object becomes malformed.
            ColorSerializeHandler(writer, value.SeparatorColor);
            writer.WriteNumber(PropName_SeparatorWidth, value.SeparatorWidth);
            writer.WritePropertyName(PropName_SeparatorMode);
            // The mode goes through the ColumnSeparatorMode type info, so its enum form (number or
            // string) follows that metadata and not a choice made here.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.SeparatorMode, ColumnSeparatorMode);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Resolves once through Options.GetTypeInfo and caches the result in the backing field, so
        /// every later read returns the same instance. The cast assumes the options return the
        /// strongly typed metadata for this exact type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties> ColumnSeparatorTemplateProperties
        {
            get => _ColumnSeparatorTemplateProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties));
        }

        /// <summary>
        /// Builds the metadata for ColumnSeparatorTemplateProperties. If
        /// TryGetTypeInfoForRuntimeCustomConverter returns true, its result is used as is and none
        /// of the object metadata below applies.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties> Create_ColumnSeparatorTemplateProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties>
                {
                    // Deserialization always goes through the parameterless constructor and then
                    // the property setters; no constructor parameters are mapped.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ColumnSeparatorTemplatePropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ColumnSeparatorTemplatePropertiesSerializeHandler,
                };
                // NumberHandling is left null, so number handling falls back to whatever the
                // options specify.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            // Runs on both branches, so even converter-backed metadata reports this context as its
            // resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns the three settable members in the order SeparatorColor, SeparatorWidth,
        /// SeparatorMode. Adding a member means enlarging the array and adding a matching entry.
        /// Unlike ColumnSeparatorProperties, there is no UseCustomSeparator entry.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ColumnSeparatorTemplatePropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            // Converter is null, so the Color converter comes from the options. JsonPropertyName
            // is null, so the CLR name SeparatorColor is used.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties)obj).SeparatorColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties)obj).SeparatorColor = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SeparatorColor",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties).GetProperty("SeparatorColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
            };
            // The AttributeProviderFactory above finds the property by both name and type through
            // reflection. Renaming the property or changing its type without updating that lookup
            // leaves it without attributes.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info0);

            // SeparatorWidth is a plain double with no custom number handling. A value such as 1.5
            // reads and writes as the JSON number 1.5.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties)obj).SeparatorWidth,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties)obj).SeparatorWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SeparatorWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties).GetProperty("SeparatorWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Double), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Double>(options, info1);

            // The enum member relies on the options to supply its converter, the same source the
            // serialize handlers reach through the ColumnSeparatorMode type info.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorMode>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties)obj).SeparatorMode,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties)obj).SeparatorMode = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SeparatorMode",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties).GetProperty("SeparatorMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorMode), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Each entry is created against the same options instance, so all three properties
            // share one naming and converter configuration.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorMode>(options, info2);

            return properties;
        }

        /// <summary>
        /// The same write path as the ColumnSeparatorProperties handler, minus the
        /// UseCustomSeparator key. The object is written as SeparatorColor, then SeparatorWidth,
        /// then SeparatorMode, and a null instance is written as JSON null.
        /// </summary>
        private void ColumnSeparatorTemplatePropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_SeparatorColor);
            ColorSerializeHandler(writer, value.SeparatorColor);
            // WriteNumber on a double: a width of 2 is written as the number 2, not as a string.
            writer.WriteNumber(PropName_SeparatorWidth, value.SeparatorWidth);
            writer.WritePropertyName(PropName_SeparatorMode);
            // The mode is written through the ColumnSeparatorMode type info before the closing
            // brace, and it must stay the last key written inside the object.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.SeparatorMode, ColumnSeparatorMode);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Uses the same lazy caching as ColumnSeparatorTemplateProperties: the first read resolves
        /// through Options, and later reads return the cached field.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties> ColumnTemplateProperties
        {
            get => _ColumnTemplateProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties));
        }

        /// <summary>
        /// Follows the same build pattern as Create_ColumnSeparatorTemplateProperties, wiring in
        /// ColumnTemplatePropertiesPropInit for reads and ColumnTemplatePropertiesSerializeHandler
        /// for writes, unless a runtime custom converter takes over.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties> Create_ColumnTemplateProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties>
                {
                    // As above, instances are created only through the parameterless constructor,
                    // with no constructor-parameter binding.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ColumnTemplatePropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ColumnTemplatePropertiesSerializeHandler,
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties>(options, objectInfo);
                // Leaving NumberHandling null defers to the options here as well.
                jsonTypeInfo.NumberHandling = null;
            }
            // Stamped after either branch, so callers can trace this metadata back to this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
