/*
 * Provides serialization metadata and direct writers for TemplateAxisAnnotationProperties and
 * TemplateAxisAnnotationValueLabelProperties, plus a writer for the TimeChart SubtitleProperties
 * type. TemplateAxisAnnotationProperties is described twice. Its PropInit builds a three-entry
 * property table (Color, LineWidth, LineDashStyle) with getters and setters for metadata-driven
 * use, and its serialize handler writes the same three members straight to the writer. Nested
 * values go either to sibling handlers on this context (colors, fonts) or through
 * JsonSerializer.Serialize with the matching typed metadata property. Metadata properties cache
 * what Options resolves, and the Create_ methods build metadata only when no runtime converter is
 * registered.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Analyses.
    // Core ReadOnlyCalculationResult types.

    // Converters.

    // TimeChart meta data.

    // PieChart meta data.

    // BarChart meta data.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// The parameter is qualified with Analyses.TimeChart, which ties this writer to the
        /// TimeChart namespace's SubtitleProperties type.
        /// </summary>
        private void TimeChartSubtitlePropertiesSerializeHandler(Utf8JsonWriter writer, Analyses.TimeChart.SubtitleProperties value)
        {
            // A null subtitle is written as JSON null, never as an empty object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Output order is fixed by the call sequence: Title, TitleResult, Alignment, Margin,
            // then the font members, SelectedFontUnit and TextColor.
            writer.WriteStartObject();
            writer.WriteString(PropName_Title, value.Title);
            writer.WriteString(PropName_TitleResult, value.TitleResult);
            writer.WritePropertyName(PropName_Alignment);
            // Inside this class, HorizontalAlignment as an argument names the context's
            // JsonTypeInfo property, not the alignment type. The value is therefore serialized
            // with that metadata.
            JsonSerializer.Serialize(writer, value.Alignment, HorizontalAlignment);
            writer.WriteNumber(PropName_Margin, value.Margin);
            writer.WritePropertyName(PropName_FontStyle);
            // Font style, weight, stretch and family each go through a dedicated handler on this
            // context, without any options lookup.
            FontStyleSerializeHandler(writer, value.FontStyle);
            writer.WritePropertyName(PropName_FontWeight);
            FontWeightSerializeHandler(writer, value.FontWeight);
            writer.WritePropertyName(PropName_FontStretch);
            FontStretchSerializeHandler(writer, value.FontStretch);
            writer.WritePropertyName(PropName_FontFamily);
            FontFamilySerializeHandler(writer, value.FontFamily);
            writer.WriteNumber(PropName_FontSize, value.FontSize);
            writer.WritePropertyName(PropName_SelectedFontUnit);
            // FontUnit here is the context's metadata property, passed so that SelectedFontUnit is
            // serialized with it.
            JsonSerializer.Serialize(writer, value.SelectedFontUnit, FontUnit);
            writer.WritePropertyName(PropName_TextColor);
            // The property name is written first, then ColorSerializeHandler writes the value that
            // belongs to it.
            ColorSerializeHandler(writer, value.TextColor);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<TemplateAxisAnnotationProperties> TemplateAxisAnnotationProperties
        {
            // Resolves through Options on first read and caches the result. The null-forgiving
            // operator only silences the nullable warning on the cast.
            get => _TemplateAxisAnnotationProperties ??= (JsonTypeInfo<TemplateAxisAnnotationProperties>)Options.GetTypeInfo(typeof(TemplateAxisAnnotationProperties))!;
        }

        private JsonTypeInfo<TemplateAxisAnnotationProperties> Create_TemplateAxisAnnotationProperties(JsonSerializerOptions options)
        {
            // When the options supply a custom converter, the metadata comes from it and the
            // object info below is never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<TemplateAxisAnnotationProperties>(options, out JsonTypeInfo<TemplateAxisAnnotationProperties> jsonTypeInfo))
            {
                // The parameterless constructor serves as ObjectCreator, and
                // PropertyMetadataInitializer defers the property table until the library asks for
                // it.
                JsonObjectInfoValues<TemplateAxisAnnotationProperties> objectInfo = new()
                {
                    ObjectCreator = static () => new TemplateAxisAnnotationProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TemplateAxisAnnotationPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(TemplateAxisAnnotationProperties).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null),
                    SerializeHandler = TemplateAxisAnnotationPropertiesSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<TemplateAxisAnnotationProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds a new array on every call, with each slot filled by CreatePropertyInfo bound to
        /// the given options. The slot order here (Color, LineWidth, LineDashStyle) matches the
        /// order used by the serialize handler.
        /// </summary>
        private static JsonPropertyInfo[] TemplateAxisAnnotationPropertiesPropInit(JsonSerializerOptions options)
        {
            // The array length must equal the number of entries filled below. Adding a property
            // means raising this number as well as adding an entry.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[3];

            // With Converter null, the library chooses a converter for Color from the options.
            // With JsonPropertyName null, no attribute overrides the name "Color".
            JsonPropertyInfoValues<Color> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TemplateAxisAnnotationProperties),
                Converter = null,
                Getter = static obj => ((TemplateAxisAnnotationProperties)obj).Color,
                Setter = static (obj, value) => ((TemplateAxisAnnotationProperties)obj).Color = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Color",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TemplateAxisAnnotationProperties).GetProperty("Color", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Color), Type.EmptyTypes, null)
            };

            // CreatePropertyInfo joins the getter, setter and name into property metadata bound to
            // these options.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // LineWidth is typed as double, so the library's number handling for double applies,
            // and NumberHandling null defers to the options.
            JsonPropertyInfoValues<double> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TemplateAxisAnnotationProperties),
                Converter = null,
                Getter = static obj => ((TemplateAxisAnnotationProperties)obj).LineWidth,
                Setter = static (obj, value) => ((TemplateAxisAnnotationProperties)obj).LineWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TemplateAxisAnnotationProperties).GetProperty("LineWidth", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(double), Type.EmptyTypes, null)
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // The getter and setter are static lambdas that cast the boxed object back to
            // TemplateAxisAnnotationProperties before accessing LineDashStyle.
            JsonPropertyInfoValues<LineDashStyle> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TemplateAxisAnnotationProperties),
                Converter = null,
                Getter = static obj => ((TemplateAxisAnnotationProperties)obj).LineDashStyle,
                Setter = static (obj, value) => ((TemplateAxisAnnotationProperties)obj).LineDashStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineDashStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TemplateAxisAnnotationProperties).GetProperty("LineDashStyle", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(LineDashStyle), Type.EmptyTypes, null)
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // The three-entry table is handed back to the library, which reads it when
            // PropertyMetadataInitializer runs.
            return properties;
        }

        /// <summary>
        /// The handler writes the same three members as the property table. The two must stay in
        /// step, or the output will depend on which path the library takes.
        /// </summary>
        private void TemplateAxisAnnotationPropertiesSerializeHandler(Utf8JsonWriter writer, TemplateAxisAnnotationProperties value)
        {
            if (value is null)
            {
                // A null instance becomes JSON null, so callers never see an empty object for a
                // missing value.
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Color);
            // ColorSerializeHandler writes the Color value directly after its property name.
            ColorSerializeHandler(writer, value.Color);
            // Utf8JsonWriter.WriteNumber throws on NaN or infinite doubles, so a LineWidth of
            // double.NaN makes serialization fail.
            writer.WriteNumber(PropName_LineWidth, value.LineWidth);
            writer.WritePropertyName(PropName_LineDashStyle);
            // The first LineDashStyle is the member of value. The second is this context's
            // metadata property used to serialize it.
            JsonSerializer.Serialize(writer, value.LineDashStyle, LineDashStyle);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<TemplateAxisAnnotationValueLabelProperties> TemplateAxisAnnotationValueLabelProperties
        {
            // This is the same lazy cache pattern: the first read casts the metadata resolved by
            // Options and stores it, and later reads return the cached instance.
            get => _TemplateAxisAnnotationValueLabelProperties ??= (JsonTypeInfo<TemplateAxisAnnotationValueLabelProperties>)Options.GetTypeInfo(typeof(TemplateAxisAnnotationValueLabelProperties))!;
        }

        private JsonTypeInfo<TemplateAxisAnnotationValueLabelProperties> Create_TemplateAxisAnnotationValueLabelProperties(JsonSerializerOptions options)
        {
            // A runtime converter registered in the options takes priority over the object
            // metadata built below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<TemplateAxisAnnotationValueLabelProperties>(options, out JsonTypeInfo<TemplateAxisAnnotationValueLabelProperties> jsonTypeInfo))
            {
                // The instance is built through its parameterless constructor. Property metadata
                // comes lazily from TemplateAxisAnnotationValueLabelPropertiesPropInit.
                JsonObjectInfoValues<TemplateAxisAnnotationValueLabelProperties> objectInfo = new()
                {
                    ObjectCreator = static () => new TemplateAxisAnnotationValueLabelProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TemplateAxisAnnotationValueLabelPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(TemplateAxisAnnotationValueLabelProperties).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null),
                    SerializeHandler = TemplateAxisAnnotationValueLabelPropertiesSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<TemplateAxisAnnotationValueLabelProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // OriginatingResolver is set on both paths, converter-based or built here, so every
            // returned metadata instance names this context as its source.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
