/*
 * Turns a bar-chart graph group's settings into JSON and supplies the serializer metadata for
 * single graph settings, as part of one serializer context. The group writer emits a single JSON
 * object in a fixed order, handing nested colors, gradients, glyphs, group information and the
 * channel collection to sibling write methods and routing enum-like values through JsonSerializer
 * with this context's type infos. The GraphProperties accessor caches its type info on first use,
 * while Create_GraphProperties builds that info from options and tags it with this context as the
 * resolver that produced it.
 */
#pragma warning disable CS0162 // Unreachable code detected
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS0612 // 'JsonPropertyInfo.Get' is obsolete
#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CS3016 // Arrays as attribute arguments is not CLS-compliant

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System;
    using global::System.Buffers;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Globalization;
    using global::System.IO;
    using global::System.Reflection;
    using global::System.Runtime.CompilerServices;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Nodes;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using global::ZallaRen.AnalyticsProperties.Services.JsonConverters;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Enums;

    /// <summary>
    /// Source generated JsonSerializerContext.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes one value at the writer's current position, so a caller must already have written
        /// a property name or be inside an array; nothing here reads back what was written.
        /// </summary>
        private void GraphGroupPropertiesSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupProperties value)
        {
            // A null group becomes a JSON null literal with no object around it, so readers of
            // this output must accept null where a group is expected.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // The order of the writes below is the property order of the JSON; reordering them
            // changes the output layout, though not which properties appear.
            writer.WriteStartObject();

            // Nested values are written as a name followed by a call into another write method,
            // because those methods write only a value and never a property name.
            writer.WritePropertyName(PropName_GroupInformation);
            GraphGroupInformationSerializeHandler(writer, value.GroupInformation);
            writer.WritePropertyName(PropName_GraphType);
            // Passing this context's type info, rather than a runtime type, ties the value to that
            // type info's converter and options instead of a type lookup at write time.
            JsonSerializer.Serialize(writer, value.GraphType, BarChartGraphGroupType);
            writer.WriteNumber(PropName_GraphMargin, value.GraphMargin);
            writer.WriteNumber(PropName_GroupMargin, value.GroupMargin);
            writer.WritePropertyName(PropName_Channels);
            // Channels go through the collection writer, so every child graph is written inline
            // inside this object rather than by reference.
            ObservableCollectionGraphPropertiesSerializeHandler(writer, value.Channels);
            writer.WriteBoolean(PropName_HasInputError, value.HasInputError);
            writer.WriteBoolean(PropName_HasForecast, value.HasForecast);
            // Utf8JsonWriter writes a JSON null for a null string, so the text properties from
            // here on appear even when unset.
            writer.WriteString(PropName_ErrorText, value.ErrorText);
            writer.WritePropertyName(PropName_LegendMode);
            JsonSerializer.Serialize(writer, value.LegendMode, TextMode);
            writer.WriteString(PropName_LegendText, value.LegendText);
            writer.WriteString(PropName_ToolTipText, value.ToolTipText);
            writer.WriteString(PropName_FullDescription, value.FullDescription);
            writer.WriteString(PropName_LegendSuffix, value.LegendSuffix);
            writer.WriteString(PropName_LegendTextWithSuffix, value.LegendTextWithSuffix);
            writer.WriteString(PropName_FullDescriptionWithSuffix, value.FullDescriptionWithSuffix);
            writer.WriteString(PropName_ToolTipTextWithSuffix, value.ToolTipTextWithSuffix);
            writer.WriteString(PropName_InputChannelId, value.InputChannelId);
            writer.WritePropertyName(PropName_Glyphs);
            // Glyphs, like the color and gradient members below, are written by their own methods,
            // which decide how a null nested value is represented.
            GlyphsPropertiesSerializeHandler(writer, value.Glyphs);
            writer.WriteString(PropName_CustomLegendText, value.CustomLegendText);
            writer.WritePropertyName(PropName_GraphStyleSource);
            JsonSerializer.Serialize(writer, value.GraphStyleSource, GraphStyleSource);
            writer.WriteBoolean(PropName_UseCustomHeight, value.UseCustomHeight);
            writer.WriteNumber(PropName_Height, value.Height);
            writer.WriteBoolean(PropName_UseCustomBubbleSize, value.UseCustomBubbleSize);
            writer.WriteNumber(PropName_BubbleSize, value.BubbleSize);
            writer.WriteBoolean(PropName_UseCustomOverhang, value.UseCustomOverhang);
            writer.WriteNumber(PropName_Overhang, value.Overhang);
            writer.WriteBoolean(PropName_UseCustomRelativeValue, value.UseCustomRelativeValue);
            writer.WriteNumber(PropName_RelativeValue, value.RelativeValue);
            writer.WriteBoolean(PropName_UseCustomIncludeNegativeValues, value.UseCustomIncludeNegativeValues);
            writer.WriteBoolean(PropName_IncludeNegativeValues, value.IncludeNegativeValues);
            writer.WritePropertyName(PropName_ActualColor);
            // Each colour-like member appears three times over in the writes that follow: as an
            // Actual value, as a Forecast variant and as a plain setting, each written separately
            // and in that fixed order.
            ColorSerializeHandler(writer, value.ActualColor);
            writer.WritePropertyName(PropName_ActualGradientColor);
            GradientColorSerializeHandler(writer, value.ActualGradientColor);
            writer.WritePropertyName(PropName_ActualGradientColorTwo);
            GradientColorSerializeHandler(writer, value.ActualGradientColorTwo);
            writer.WritePropertyName(PropName_ActualBorderColor);
            ColorSerializeHandler(writer, value.ActualBorderColor);
            writer.WriteNumber(PropName_ActualLineWidth, value.ActualLineWidth);
            writer.WriteNumber(PropName_ActualBorderWidth, value.ActualBorderWidth);
            writer.WritePropertyName(PropName_ActualLineDashStyle);
            JsonSerializer.Serialize(writer, value.ActualLineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_ActualMarkerStyle);
            JsonSerializer.Serialize(writer, value.ActualMarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_ActualMarkerColor);
            ColorSerializeHandler(writer, value.ActualMarkerColor);
            writer.WriteNumber(PropName_ActualMarkerSize, value.ActualMarkerSize);
            writer.WritePropertyName(PropName_ActualForecastColor);
            ColorSerializeHandler(writer, value.ActualForecastColor);
            writer.WritePropertyName(PropName_ActualForecastGradientColor);
            GradientColorSerializeHandler(writer, value.ActualForecastGradientColor);
            writer.WritePropertyName(PropName_ActualForecastGradientColorTwo);
            GradientColorSerializeHandler(writer, value.ActualForecastGradientColorTwo);
            writer.WritePropertyName(PropName_ActualForecastBorderColor);
            ColorSerializeHandler(writer, value.ActualForecastBorderColor);
            writer.WriteNumber(PropName_ActualForecastLineWidth, value.ActualForecastLineWidth);
            writer.WriteNumber(PropName_ActualForecastBorderWidth, value.ActualForecastBorderWidth);
            writer.WritePropertyName(PropName_ActualForecastLineDashStyle);
            JsonSerializer.Serialize(writer, value.ActualForecastLineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_ActualForecastMarkerStyle);
            JsonSerializer.Serialize(writer, value.ActualForecastMarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_ActualForecastMarkerColor);
            ColorSerializeHandler(writer, value.ActualForecastMarkerColor);
            writer.WriteNumber(PropName_ActualForecastMarkerSize, value.ActualForecastMarkerSize);
            writer.WritePropertyName(PropName_GradientColor);
            GradientColorSerializeHandler(writer, value.GradientColor);
            writer.WritePropertyName(PropName_GradientColorTwo);
            GradientColorSerializeHandler(writer, value.GradientColorTwo);
            writer.WritePropertyName(PropName_BorderColor);
            ColorSerializeHandler(writer, value.BorderColor);
            writer.WriteNumber(PropName_LineWidth, value.LineWidth);
            writer.WriteNumber(PropName_BorderWidth, value.BorderWidth);
            writer.WritePropertyName(PropName_LineDashStyle);
            JsonSerializer.Serialize(writer, value.LineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_MarkerStyle);
            JsonSerializer.Serialize(writer, value.MarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_MarkerColor);
            ColorSerializeHandler(writer, value.MarkerColor);
            writer.WriteNumber(PropName_MarkerSize, value.MarkerSize);
            writer.WritePropertyName(PropName_ForecastGradientColor);
            GradientColorSerializeHandler(writer, value.ForecastGradientColor);
            writer.WritePropertyName(PropName_ForecastGradientColorTwo);
            GradientColorSerializeHandler(writer, value.ForecastGradientColorTwo);
            writer.WritePropertyName(PropName_ForecastBorderColor);
            ColorSerializeHandler(writer, value.ForecastBorderColor);
            writer.WriteNumber(PropName_ForecastLineWidth, value.ForecastLineWidth);
            writer.WriteNumber(PropName_ForecastBorderWidth, value.ForecastBorderWidth);
            writer.WritePropertyName(PropName_ForecastLineDashStyle);
            JsonSerializer.Serialize(writer, value.ForecastLineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_ForecastMarkerStyle);
            JsonSerializer.Serialize(writer, value.ForecastMarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_ForecastMarkerColor);
            ColorSerializeHandler(writer, value.ForecastMarkerColor);
            writer.WriteNumber(PropName_ForecastMarkerSize, value.ForecastMarkerSize);
            writer.WriteNumber(PropName_Index, value.Index);
            // The cast selects AnalysisChannelId as declared on ChannelPropertiesBase, so if
            // GraphGroupProperties hides that member with one of its own, the base value is the
            // one written.
            writer.WriteString(PropName_AnalysisChannelId, ((ChannelPropertiesBase)value).AnalysisChannelId);

            // Closes the object opened at the start; every path after the null check reaches this,
            // keeping start and end balanced.
            writer.WriteEndObject();
        }
        /// <summary>
        /// The JsonTypeInfo for ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties.
        /// </summary>
        public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties> GraphProperties
        {
            // The first read resolves the type info through Options and stores it in the backing
            // field; later reads return the stored instance, and the cast requires the options to
            // yield the generic form for GraphProperties.
            get => _GraphProperties ??= (JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties));
        }

        /// <summary>
        /// Builds the metadata for GraphProperties against the given options; the result is what
        /// the options hand back when that type is requested.
        /// </summary>
        private JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties> Create_GraphProperties(JsonSerializerOptions options)
        {
            // When the helper returns true, its out value is used as is and no object metadata is
            // built here; only a false result leads to the construction below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties> jsonTypeInfo))
            {
                // Instances are made only through the parameterless constructor, since no
                // parameterized creator or constructor parameter metadata is supplied. Property
                // metadata comes lazily from GraphPropertiesPropInit using the captured options,
                // ignoring the context argument the initializer receives. The constructor
                // attribute lookup uses reflection to find the parameterless instance constructor
                // whether public or not, and the serialize handler gives writes a direct path
                // instead of walking property metadata.
                JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties> objectInfo = new()
                {
                    ObjectCreator = static () => new ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => GraphPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, global::System.Array.Empty<Type>(), modifiers: null),
                    SerializeHandler = GraphPropertiesSerializeHandler
                };

                // CreateObjectInfo combines the options with the values above into the
                // JsonTypeInfo that serialization of this type will use.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null setting leaves number handling to the options, so this type carries no
                // number rule of its own.
                jsonTypeInfo.NumberHandling = null;
            }

            // Both branches pass through here, so even a type info supplied by the helper is
            // marked as coming from this context before it is returned.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
