#pragma warning disable IL2026

using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        private void ToolTipDescriptionTextPropertiesSerializeHandler(Utf8JsonWriter writer, ToolTipDescriptionTextProperties? value)
        {
            // A null object is written as a JSON null literal rather than an empty object, and
            // returning here keeps WriteEndObject from running without a matching start.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Properties are written in this fixed order. Strings go out directly, Font reuses
            // FontPropertiesSerializeHandler, and the enum values go through their type infos so
            // that their converters apply.
            writer.WriteString(PropName_TextOutputWithSuffix, value.TextOutputWithSuffix);
            writer.WritePropertyName(PropName_Font);
            FontPropertiesSerializeHandler(writer, value.Font);
            writer.WritePropertyName(PropName_DefaultTextAlignment);
            JsonSerializer.Serialize(writer, value.DefaultTextAlignment, NullableTextAlignment);
            writer.WriteString(PropName_TextOutput, value.TextOutput);
            writer.WriteString(PropName_TextSuffixOutput, value.TextSuffixOutput);
            writer.WritePropertyName(PropName_TextMode);
            JsonSerializer.Serialize(writer, value.TextMode, TextMode);
            writer.WriteString(PropName_Text, value.Text);
            writer.WriteBoolean(PropName_UseCustomTextAlignment, value.UseCustomTextAlignment);
            writer.WritePropertyName(PropName_TextAlignment);
            JsonSerializer.Serialize(writer, value.TextAlignment, TextAlignment);

            writer.WriteEndObject();
        }

        /// <summary>
        /// The ??= stores the first lookup in the backing field, so later reads skip
        /// Options.GetTypeInfo.
        /// </summary>
        public JsonTypeInfo<ToolTipPointInTimeTextProperties> ToolTipPointInTimeTextProperties
            => _ToolTipPointInTimeTextProperties ??= (JsonTypeInfo<ToolTipPointInTimeTextProperties>)Options.GetTypeInfo(typeof(ToolTipPointInTimeTextProperties));

        private JsonTypeInfo<ToolTipPointInTimeTextProperties> Create_ToolTipPointInTimeTextProperties(JsonSerializerOptions options)
        {
            // If the options supply a custom converter for this type, its type info is used as it
            // is and none of the metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ToolTipPointInTimeTextProperties>(options, out JsonTypeInfo<ToolTipPointInTimeTextProperties> info))
            {
                var objectInfo = new JsonObjectInfoValues<ToolTipPointInTimeTextProperties>
                {
                    ObjectCreator = () => new ToolTipPointInTimeTextProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ToolTipPointInTimeTextPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ToolTipPointInTimeTextProperties).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, System.Array.Empty<Type>(), modifiers: null),
                    SerializeHandler = ToolTipPointInTimeTextPropertiesSerializeHandler
                };

                info = JsonMetadataServices.CreateObjectInfo<ToolTipPointInTimeTextProperties>(options, objectInfo);
                // Leaving number handling null means numeric properties follow whatever setting
                // the options carry.
                info.NumberHandling = null;
            }

            // This is set on both paths, so the returned info always names this context as its
            // resolver.
            info.OriginatingResolver = this;
            return info;
        }
    }
}
