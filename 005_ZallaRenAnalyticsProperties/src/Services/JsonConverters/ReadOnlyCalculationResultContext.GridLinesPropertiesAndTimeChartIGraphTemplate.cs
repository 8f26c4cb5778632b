/*
 * Provides System.Text.Json metadata for GridLinesProperties and for the IGraphTemplate interface,
 * as part of a partial serializer context. GridLinesPropertiesPropInit builds the property
 * descriptors that the metadata-driven serializer uses to read and write values.
 * GridLinesPropertiesSerializeHandler is a direct writer that emits the same two properties and
 * hands each nested value to its own handler. For IGraphTemplate, TimeChartIGraphTemplate resolves
 * its type info once through Options and caches it. Create_TimeChartIGraphTemplate builds that
 * type info, or takes it from a runtime custom converter when the options supply one.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns a two-slot array: index 0 describes MajorGridLines and index 1 describes
        /// MinorGridLines. Each getter and setter casts its object to GridLinesProperties, so
        /// passing any other type throws InvalidCastException.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] GridLinesPropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties>
            {
                // JsonPropertyName is null, so the JSON name is the property name itself.
                // AttributeProviderFactory looks the property up by reflection only when
                // attributes are requested, matching the exact property type and no index
                // parameters.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GridLinesProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GridLinesProperties)obj).MajorGridLines,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GridLinesProperties)obj).MajorGridLines = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "MajorGridLines",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GridLinesProperties).GetProperty("MajorGridLines", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties>(options, info0);
            // Both directions are marked non-nullable, so when nullable-annotation checks are
            // enabled, a null MajorGridLines is rejected on write and on read.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GridLinesProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GridLinesProperties)obj).MinorGridLines,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GridLinesProperties)obj).MinorGridLines = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "MinorGridLines",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GridLinesProperties).GetProperty("MinorGridLines", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties>(options, info1);
            // Same non-nullable marking as index 0, applied to MinorGridLines.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes a null reference as the JSON literal null. Otherwise it writes an object with
        /// MajorGridLines first and MinorGridLines second, using the precomputed PropName_ names
        /// rather than encoding the names on each call.
        /// </summary>
        private void GridLinesPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GridLinesProperties? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_MajorGridLines);
            // Nested values are not null-checked here; the called handler decides what a null
            // nested value produces.
            MajorGridLinesPropertiesSerializeHandler(writer, value.MajorGridLines);
            writer.WritePropertyName(PropName_MinorGridLines);
            MinorGridLinesPropertiesSerializeHandler(writer, value.MinorGridLines);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read fetches the type info from Options and caches it in the field. The ??= is
        /// not locked, so two concurrent first reads may each resolve it, and the last assignment
        /// is kept.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate> TimeChartIGraphTemplate
        {
            get => _TimeChartIGraphTemplate ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate> Create_TimeChartIGraphTemplate(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options hold a converter for IGraphTemplate, that converter's type info is
            // used, and the object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate>
                {
                    // No creator is given because an interface cannot be instantiated, so the
                    // serializer cannot construct an IGraphTemplate when reading. With
                    // SerializeHandler null, writing goes through the property metadata instead of
                    // a direct writer.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TimeChartIGraphTemplatePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = null
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate>(options, objectInfo);
                // No number handling is set at the type level, so the options or property settings
                // apply.
                jsonTypeInfo.NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?);
            }
            // Runs on both branches, so the returned info always reports this context as the
            // resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
