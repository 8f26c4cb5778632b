#nullable disable annotations // Disable nullability metadata generation since they preclude metadata identity.

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Reflection;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void TimeChartMainTitlePropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_TitleMode);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.TitleMode, ChartTitleMode);
            writer.WriteString(PropName_CustomTitle, value.CustomTitle);
            writer.WriteString(PropName_TitleResult, value.TitleResult);
            writer.WritePropertyName(PropName_Alignment);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Alignment, HorizontalAlignment);
            writer.WriteNumber(PropName_Margin, value.Margin);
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
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.SelectedFontUnit, FontUnit);
            writer.WritePropertyName(PropName_TextColor);
            ColorSerializeHandler(writer, value.TextColor);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties> MajorGridLinesProperties
        {
            get => _MajorGridLinesProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties> Create_MajorGridLinesProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties>
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties(),
                    PropertyMetadataInitializer = _ => MajorGridLinesPropertiesPropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = MajorGridLinesPropertiesSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] MajorGridLinesPropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties)obj).MajorLineColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties)obj).MajorLineColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "MajorLineColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties).GetProperty("MajorLineColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.Media.Color), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties)obj).MajorLineWidth,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties)obj).MajorLineWidth = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "MajorLineWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties).GetProperty("MajorLineWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties)obj).MajorLineDashStyle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties)obj).MajorLineDashStyle = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "MajorLineDashStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties).GetProperty("MajorLineDashStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties)obj).ShowMajorGridLines,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties)obj).ShowMajorGridLines = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ShowMajorGridLines",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties).GetProperty("ShowMajorGridLines", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            return properties;
        }

        private void MajorGridLinesPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_MajorLineColor);
            ColorSerializeHandler(writer, value.MajorLineColor);
            writer.WriteNumber(PropName_MajorLineWidth, value.MajorLineWidth);
            writer.WritePropertyName(PropName_MajorLineDashStyle);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.MajorLineDashStyle, LineDashStyle);
            writer.WriteBoolean(PropName_ShowMajorGridLines, value.ShowMajorGridLines);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties> MinorGridLinesProperties
        {
            get => _MinorGridLinesProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties));
        }
    }
}
