/*
 * Serializes a TimeChartProperties object to JSON as one object, and builds and caches the JSON
 * metadata for TimeChartSubGraphProperties. The TimeChartProperties handler writes straight to a
 * Utf8JsonWriter: flat values use the writer's typed methods, while each nested value goes to a
 * matching handler in this partial class. Three values go through JsonSerializer with type info
 * properties of this context. Property names come from the shared PropName_ members, so renaming
 * one changes the JSON for every type that uses it. The TimeChartSubGraphProperties property
 * caches what Options.GetTypeInfo returns, and Create_TimeChartSubGraphProperties builds the
 * object metadata that a resolver hands out for that type.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Services;
    using ZallaRen.AnalyticsProperties.Variables;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    
    /// <summary>
    /// Provides a <see cref="JsonSerializerContext"/> instance that can be used to serialize and deserialize the ReadOnlyCalculationResult type, and all dependent types, using the logic in this class.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        #region ReadOnlyCalculationResult
        /// <summary>
        /// Writes exactly one JSON value for a TimeChartProperties: either null or an object whose
        /// properties appear in the fixed order below. Readers that depend on order, or on diffs of
        /// saved output, will see any reordering here.
        /// </summary>
        private void TimeChartPropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties? value)
        {
            // Null must still produce a value, because callers use this handler right after
            // WritePropertyName. With default writer validation, a name left without a value makes
            // the next write throw.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            
            // Opens the object that the WriteEndObject at the end of the method closes. Every
            // early exit added between the two must close it as well.
            writer.WriteStartObject();
            
            // The pattern is WritePropertyName followed by a handler, and each handler must emit
            // exactly one value. That includes a handler's own null case.
            writer.WritePropertyName(PropName_ActivatedVariableIds);
            NestedItemsActivatableVariableSerializeHandler(writer, value.ActivatedVariableIds);
            // The string overload of WriteString writes JSON null when the value is null, so no
            // separate check is needed.
            writer.WriteString(PropName_ChannelId, value.ChannelId);
            writer.WriteBoolean(PropName_SaveAllProperties, value.SaveAllProperties);
            writer.WriteNumber(PropName_PaneIndex, value.PaneIndex);
            writer.WriteNumber(PropName_PaneHeight, value.PaneHeight);
            writer.WritePropertyName(PropName_Background);
            GradientColorSerializeHandler(writer, value.Background);
            writer.WritePropertyName(PropName_BorderColor);
            ColorSerializeHandler(writer, value.BorderColor);
            writer.WritePropertyName(PropName_DefaultFontFamily);
            FontFamilySerializeHandler(writer, value.DefaultFontFamily);
            writer.WriteNumber(PropName_DefaultGraphMargin, value.DefaultGraphMargin);
            writer.WriteNumber(PropName_DefaultGroupMargin, value.DefaultGroupMargin);
            writer.WriteNumber(PropName_BorderWidth, value.BorderWidth);
            writer.WriteBoolean(PropName_BorderRounding, value.BorderRounding);
            writer.WriteNumber(PropName_BorderPadding, value.BorderPadding);
            writer.WritePropertyName(PropName_Channels);
            ObservableCollectionTimeChartGraphGroupPropertiesSerializeHandler(writer, value.Channels);
            writer.WritePropertyName(PropName_HorizontalScale);
            // The horizontal value scale, main scale and alternate scale share one handler. Their
            // JSON shape is therefore the same, and they differ only by property name.
            TimeAxisPropertiesSerializeHandler(writer, value.HorizontalScale);
            writer.WritePropertyName(PropName_HorizontalValueScale);
            ValueAxisPropertiesSerializeHandler(writer, value.HorizontalValueScale);
            writer.WritePropertyName(PropName_MainScale);
            ValueAxisPropertiesSerializeHandler(writer, value.MainScale);
            writer.WritePropertyName(PropName_AlternateScale);
            ValueAxisPropertiesSerializeHandler(writer, value.AlternateScale);
            writer.WritePropertyName(PropName_MainTitle);
            TimeChartMainTitlePropertiesSerializeHandler(writer, value.MainTitle);
            writer.WritePropertyName(PropName_Subtitle);
            TimeChartSubtitlePropertiesSerializeHandler(writer, value.Subtitle);
            writer.WritePropertyName(PropName_Legend);
            TimeChartLegendPropertiesSerializeHandler(writer, value.Legend);
            writer.WritePropertyName(PropName_GraphArea);
            TimeChartGraphAreaPropertiesSerializeHandler(writer, value.GraphArea);
            writer.WritePropertyName(PropName_Copyright);
            TimeChartCopyrightPropertiesSerializeHandler(writer, value.Copyright);
            writer.WritePropertyName(PropName_ToolTipStyle);
            ToolTipStylePropertiesSerializeHandler(writer, value.ToolTipStyle);
            writer.WritePropertyName(PropName_TemplateTextBoxOrnamentProperties);
            // The text box, line, arrow and circle ornament templates use the same handler. A
            // change to that handler alters all four properties.
            TemplateOrnamentPropertiesSerializeHandler(writer, value.TemplateTextBoxOrnamentProperties);
            writer.WritePropertyName(PropName_TemplateLineOrnamentProperties);
            TemplateOrnamentPropertiesSerializeHandler(writer, value.TemplateLineOrnamentProperties);
            writer.WritePropertyName(PropName_TemplateArrowOrnamentProperties);
            TemplateOrnamentPropertiesSerializeHandler(writer, value.TemplateArrowOrnamentProperties);
            writer.WritePropertyName(PropName_TemplateCircleOrnamentProperties);
            TemplateOrnamentPropertiesSerializeHandler(writer, value.TemplateCircleOrnamentProperties);
            writer.WritePropertyName(PropName_TemplateLineAxisAnnotationProperties);
            TemplateAxisAnnotationPropertiesSerializeHandler(writer, value.TemplateLineAxisAnnotationProperties);
            writer.WritePropertyName(PropName_TemplateAxisAnnotationValueLabelProperties);
            TemplateAxisAnnotationValueLabelPropertiesSerializeHandler(writer, value.TemplateAxisAnnotationValueLabelProperties);
            writer.WritePropertyName(PropName_TemplateObservationLabelProperties);
            TemplateObservationLabelPropertiesSerializeHandler(writer, value.TemplateObservationLabelProperties);
            writer.WritePropertyName(PropName_TemplateRangePaintProperties);
            TemplateRangePaintPropertiesSerializeHandler(writer, value.TemplateRangePaintProperties);
            writer.WritePropertyName(PropName_TemplateGraphProperties1);
            // The eight graph templates are separate properties, each written under its own name
            // with the shared handler. Nothing is written as an array, so a reader must look them
            // up by name rather than by index.
            TemplateGraphPropertiesSerializeHandler(writer, value.TemplateGraphProperties1);
            writer.WritePropertyName(PropName_TemplateGraphProperties2);
            TemplateGraphPropertiesSerializeHandler(writer, value.TemplateGraphProperties2);
            writer.WritePropertyName(PropName_TemplateGraphProperties3);
            TemplateGraphPropertiesSerializeHandler(writer, value.TemplateGraphProperties3);
            writer.WritePropertyName(PropName_TemplateGraphProperties4);
            TemplateGraphPropertiesSerializeHandler(writer, value.TemplateGraphProperties4);
            writer.WritePropertyName(PropName_TemplateGraphProperties5);
            TemplateGraphPropertiesSerializeHandler(writer, value.TemplateGraphProperties5);
            writer.WritePropertyName(PropName_TemplateGraphProperties6);
            TemplateGraphPropertiesSerializeHandler(writer, value.TemplateGraphProperties6);
            writer.WritePropertyName(PropName_TemplateGraphProperties7);
            TemplateGraphPropertiesSerializeHandler(writer, value.TemplateGraphProperties7);
            writer.WritePropertyName(PropName_TemplateGraphProperties8);
            TemplateGraphPropertiesSerializeHandler(writer, value.TemplateGraphProperties8);
            // The ink data is written as a plain JSON string, with no encoding step of its own in
            // this method.
            writer.WriteString(PropName_ChartInkData, value.ChartInkData);
            writer.WritePropertyName(PropName_OrnamentCollection);
            OrnamentCollectionPropertiesSerializeHandler(writer, value.OrnamentCollection);
            writer.WritePropertyName(PropName_AxisAnnotationCollection);
            AxisAnnotationCollectionPropertiesSerializeHandler(writer, value.AxisAnnotationCollection);
            writer.WritePropertyName(PropName_RangePaint);
            RangePaintCollectionPropertiesSerializeHandler(writer, value.RangePaint);
            writer.WritePropertyName(PropName_VerticalGridLines);
            // Both grid line properties go through the handler for the interface type. What gets
            // written is decided there, not by a handler for a concrete class.
            IGridLinesPropertiesSerializeHandler(writer, value.VerticalGridLines);
            writer.WritePropertyName(PropName_VerticalValueGridLines);
            IGridLinesPropertiesSerializeHandler(writer, value.VerticalValueGridLines);
            writer.WriteString(PropName_DefaultObservationLabelText, value.DefaultObservationLabelText);
            writer.WriteString(PropName_DefaultAxisValueLabelText, value.DefaultAxisValueLabelText);
            writer.WriteString(PropName_DefaultHorizontalAxisValueLabelText, value.DefaultHorizontalAxisValueLabelText);
            writer.WriteString(PropName_LocaleName, value.LocaleName);
            writer.WriteString(PropName_RightAxisDesignator, value.RightAxisDesignator);
            writer.WriteString(PropName_LeftAxisDesignator, value.LeftAxisDesignator);
            writer.WriteBoolean(PropName_ThousandSeparator, value.ThousandSeparator);
            writer.WritePropertyName(PropName_Panes);
            PaneCollectionPropertiesSerializeHandler(writer, value.Panes);
            writer.WriteNumber(PropName_PaneMargin, value.PaneMargin);
            writer.WritePropertyName(PropName_FrequencyNameProperties);
            TimeChartLocalizedFrequencyNamePropertiesSerializeHandler(writer, value.FrequencyNameProperties);
            writer.WritePropertyName(PropName_MagnitudeNameProperties);
            TimeChartMagnitudeNamePropertiesSerializeHandler(writer, value.MagnitudeNameProperties);
            writer.WriteBoolean(PropName_IncludeSeriesAutomatically, value.IncludeSeriesAutomatically);
            writer.WriteString(PropName_DefaultLegendText, value.DefaultLegendText);
            writer.WriteBoolean(PropName_DefaultAxisValueLabelsIsEnabled, value.DefaultAxisValueLabelsIsEnabled);
            writer.WriteBoolean(PropName_DefaultHorizontalAxisValueLabelsIsEnabled, value.DefaultHorizontalAxisValueLabelsIsEnabled);
            writer.WriteBoolean(PropName_DefaultAxisAnnotationLabelsIsEnabled, value.DefaultAxisAnnotationLabelsIsEnabled);
            writer.WritePropertyName(PropName_DataLanguage);
            // DataLanguage is written by JsonSerializer with this context's Language metadata
            // rather than by a direct handler. Its JSON form comes from whatever converter or
            // settings that metadata carries.
            JsonSerializer.Serialize(writer, value.DataLanguage, Language);
            writer.WritePropertyName(PropName_AnimateState);
            // AnimateState is handled the same way, using the AnimateWhenState metadata of this
            // context.
            JsonSerializer.Serialize(writer, value.AnimateState, AnimateWhenState);
            writer.WriteNumber(PropName_AnimationDelay, value.AnimationDelay);
            writer.WriteNumber(PropName_AnimationDuration, value.AnimationDuration);
            writer.WriteBoolean(PropName_ShowValuesOnHover, value.ShowValuesOnHover);
            writer.WriteNumber(PropName_AnimationEndDelay, value.AnimationEndDelay);
            writer.WritePropertyName(PropName_Calendar);
            // The calendar gets its own handler and sits between the animation values and the
            // indentation values in the output order.
            SeriesCalendarSerializeHandler(writer, value.Calendar);
            writer.WriteNumber(PropName_MinimumIndentationLeft, value.MinimumIndentationLeft);
            writer.WriteNumber(PropName_MinimumIndentationRight, value.MinimumIndentationRight);
            writer.WriteNumber(PropName_MinimumIndentationTop, value.MinimumIndentationTop);
            writer.WriteNumber(PropName_MinimumIndentationBottom, value.MinimumIndentationBottom);
            writer.WritePropertyName(PropName_Unit);
            // Unit is serialized through the ChartSizeUnit metadata. It is written before
            // PresentationSizeInUnit, whose size is expressed in that unit.
            JsonSerializer.Serialize(writer, value.Unit, ChartSizeUnit);
            writer.WritePropertyName(PropName_PresentationSizeInUnit);
            SizeSerializeHandler(writer, value.PresentationSizeInUnit);
            writer.WriteBoolean(PropName_IsFixedSize, value.IsFixedSize);
            writer.WriteBoolean(PropName_ShowLabels, value.ShowLabels);
            writer.WriteBoolean(PropName_IsLegacyShowLabels, value.IsLegacyShowLabels);
            writer.WritePropertyName(PropName_Variables);
            // The variable list is written first, then the string-keyed lookup. Both forms end up
            // in the output.
            NestedItemsDocumentVariableSerializeHandler(writer, value.Variables);
            writer.WritePropertyName(PropName_VariableLookup);
            IReadOnlyDictionaryStringDocumentVariableSerializeHandler(writer, value.VariableLookup);

            // Closes the object opened at the start, leaving the writer at the same depth as
            // before the call.
            writer.WriteEndObject();
        }
        #endregion

        #region TimeChartSubGraphProperties

        /// <summary>
        /// Defines the <see cref="JsonTypeInfo"/> for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties"/>.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties> TimeChartSubGraphProperties
        {
            // Resolves the metadata once and keeps it in the backing field. There is no lock, so
            // concurrent first reads may each call GetTypeInfo, and the last assignment wins. The
            // cast throws InvalidCastException if the options return metadata of another generic
            // type for this type.
            get => _TimeChartSubGraphProperties ?? (_TimeChartSubGraphProperties = (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties)));
        }

        /// <summary>
        /// Builds the metadata for TimeChartSubGraphProperties against the given options. Both
        /// branches stamp this context as the originating resolver.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties> Create_TimeChartSubGraphProperties(JsonSerializerOptions options)
        {
            // When the helper succeeds, the type info it returns is used as is, and the object
            // metadata below is not built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties> jsonTypeInfo))
            {
                // Instances come from the parameterless constructor, and no constructor parameters
                // are described. The property initializer ignores its argument and calls
                // TimeChartSubGraphPropertiesPropInit with the captured options. The attribute
                // provider finds the parameterless instance constructor, public or not, by
                // reflection. SerializeHandler gives serialization a path that writes directly.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties> objectInfo = new()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TimeChartSubGraphPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, Type.EmptyTypes, null),
                    SerializeHandler = TimeChartSubGraphPropertiesSerializeHandler
                };

                // Combines the options and the object description into a typed JsonTypeInfo for
                // TimeChartSubGraphProperties.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Null sets no number handling for this type, so the setting from the options
                // applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // Records this context as the source of the metadata on both paths, including type
            // info that came from the helper, before it is returned.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        #endregion
    }
}
