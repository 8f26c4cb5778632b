/*
 * Writes a time-chart pane as JSON and supplies JSON metadata for range observation labels, within
 * a JsonSerializerContext. The pane writer emits a fixed sequence of properties and hands each
 * nested object to another serialize handler on this context, right after writing that property's
 * name. The RangeObservationLabelProperties property resolves its type info through Options on
 * first access and caches it. Create_RangeObservationLabelProperties builds that metadata unless a
 * runtime custom converter already supplies it.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;



public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
    private void PanePropertiesSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.Analyses.TimeChart.PaneProperties? value)
    {
        // A null pane becomes an explicit JSON null, so a property name the caller has already
        // written still gets a value.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WriteNumber(PropName_PaneIndex, value.PaneIndex);
        writer.WriteNumber(PropName_PaneHeight, value.PaneHeight);
        // Each nested object's name is written before its handler is called, so the value that
        // handler writes sits under this name; swapping the two calls would break the name/value
        // pairing.
        writer.WritePropertyName(PropName_Subtitle);
        TimeChartSubtitlePropertiesSerializeHandler(writer, value.Subtitle);
        writer.WritePropertyName(PropName_MainScale);
        ValueAxisPropertiesSerializeHandler(writer, value.MainScale);
        writer.WritePropertyName(PropName_AlternateScale);
        ValueAxisPropertiesSerializeHandler(writer, value.AlternateScale);
        writer.WritePropertyName(PropName_GraphArea);
        TimeChartGraphAreaPropertiesSerializeHandler(writer, value.GraphArea);
        // Utf8JsonWriter writes JSON null here when the string is null, so the property is never
        // left out.
        writer.WriteString(PropName_ChartInkData, value.ChartInkData);
        writer.WritePropertyName(PropName_OrnamentCollection);
        OrnamentCollectionPropertiesSerializeHandler(writer, value.OrnamentCollection);
        writer.WritePropertyName(PropName_AxisAnnotationCollection);
        AxisAnnotationCollectionPropertiesSerializeHandler(writer, value.AxisAnnotationCollection);
        writer.WritePropertyName(PropName_RangePaint);
        RangePaintCollectionPropertiesSerializeHandler(writer, value.RangePaint);
        writer.WritePropertyName(PropName_VerticalGridLines);
        GridLinesPropertiesSerializeHandler(writer, value.VerticalGridLines);
        writer.WritePropertyName(PropName_VerticalValueGridLines);
        GridLinesPropertiesSerializeHandler(writer, value.VerticalValueGridLines);
        writer.WriteBoolean(PropName_ShowLegendLabels, value.ShowLegendLabels);
        writer.WriteString(PropName_DefaultObservationLabelText, value.DefaultObservationLabelText);
        writer.WriteString(PropName_DefaultAxisValueLabelText, value.DefaultAxisValueLabelText);
        writer.WriteBoolean(PropName_DefaultAxisValueLabelsIsEnabled, value.DefaultAxisValueLabelsIsEnabled);
        writer.WriteBoolean(PropName_DefaultAxisAnnotationLabelsIsEnabled, value.DefaultAxisAnnotationLabelsIsEnabled);
        writer.WritePropertyName(PropName_Legend);
        TimeChartLegendPropertiesSerializeHandler(writer, value.Legend);
        writer.WritePropertyName(PropName_Copyright);
        TimeChartCopyrightPropertiesSerializeHandler(writer, value.Copyright);
        writer.WriteString(PropName_ChannelId, value.ChannelId);
        // Property order in the output follows the call order above.
        writer.WriteEndObject();
    }

    public JsonTypeInfo<RangeObservationLabelProperties> RangeObservationLabelProperties
    {
        // The ??= keeps the first resolved instance, so later reads skip the Options lookup; the
        // cast relies on Options returning type info typed for RangeObservationLabelProperties.
        get => _RangeObservationLabelProperties ??= (JsonTypeInfo<RangeObservationLabelProperties>)Options.GetTypeInfo(typeof(RangeObservationLabelProperties));
    }
    private JsonTypeInfo<RangeObservationLabelProperties> Create_RangeObservationLabelProperties(JsonSerializerOptions options)
    {
        // When the options carry a runtime custom converter for this type, its type info is used
        // as is and the object metadata below is never built.
        if (!TryGetTypeInfoForRuntimeCustomConverter<RangeObservationLabelProperties>(options, out JsonTypeInfo<RangeObservationLabelProperties>? jsonTypeInfo))
        {
            // Instances are created with the parameterless constructor, and properties come from
            // RangeObservationLabelPropertiesPropInit. The constructor lookup with an empty type
            // array finds the parameterless constructor of any visibility, for reading its
            // attributes.
            var objectInfo = new JsonObjectInfoValues<RangeObservationLabelProperties>
            {
                ObjectCreator = static () => new RangeObservationLabelProperties(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => RangeObservationLabelPropertiesPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(RangeObservationLabelProperties).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, System.Array.Empty<System.Type>(), modifiers: null),
                SerializeHandler = RangeObservationLabelPropertiesSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // Left unset so that no number handling is set at the type level.
            jsonTypeInfo.NumberHandling = null;
        }
        // Set on both paths, so either kind of type info records this context as the resolver it
        // came from.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
