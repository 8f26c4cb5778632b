/*
 * Converts chart label and range-paint settings objects to JSON through a `JsonSerializerContext`.
 * The label handler writes every field in a fixed order. It hands nested values to sibling
 * handlers in this class, or to `JsonSerializer.Serialize` with the matching cached type info. For
 * `RangePaintCollectionProperties` the class builds object metadata with one read-only `Intervals`
 * property and a matching fast-path writer. It also lazily caches type info for that type and for
 * `RangePaintIntervalProperties` in backing fields, obtained through `Options`.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes a label as one JSON object whose key order follows these statements. Any
        /// reordering changes the output text but not its meaning to a JSON reader.
        /// </summary>
        private void RangeObservationLabelPropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties value)
        {
            // A null label becomes a JSON `null` literal rather than an empty object, and nothing
            // else is written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Channels);
            // Each `WritePropertyName` must be followed by exactly one value write. Otherwise the
            // `Utf8JsonWriter` is left expecting a value and the next property write fails.
            ObservableItemCollectionGraphReferencePropertiesSerializeHandler(writer, value.Channels);
            writer.WritePropertyName(PropName_RangeStart);
            // Points in time, colours, gradients and font parts go through this class's own
            // handlers, so their JSON shape is decided there.
            PointInTimeSerializeHandler(writer, value.RangeStart);
            writer.WritePropertyName(PropName_RangeEnd);
            PointInTimeSerializeHandler(writer, value.RangeEnd);
            writer.WriteNumber(PropName_Width, value.Width);
            writer.WriteNumber(PropName_Height, value.Height);
            writer.WriteNumber(PropName_DistanceFromAnchor, value.DistanceFromAnchor);
            writer.WritePropertyName(PropName_AnchorLineColor);
            ColorSerializeHandler(writer, value.AnchorLineColor);
            writer.WriteNumber(PropName_AnchorLineWidth, value.AnchorLineWidth);
            writer.WritePropertyName(PropName_BalloonStyle);
            // These enum-like values are written through `JsonSerializer.Serialize` with a
            // `JsonTypeInfo`. Whatever converter that metadata carries, such as string or number
            // enums, decides their form.
            System.Text.Json.JsonSerializer.Serialize(writer, value.BalloonStyle, BalloonStyle);
            writer.WritePropertyName(PropName_AnchorLineEndStyle);
            System.Text.Json.JsonSerializer.Serialize(writer, value.AnchorLineEndStyle, LineEndStyle);
            writer.WritePropertyName(PropName_AnchorStyle);
            System.Text.Json.JsonSerializer.Serialize(writer, value.AnchorStyle, AnchorStyle);
            writer.WritePropertyName(PropName_AnchorBackgroundColor);
            ColorSerializeHandler(writer, value.AnchorBackgroundColor);
            writer.WritePropertyName(PropName_AnchorColor);
            ColorSerializeHandler(writer, value.AnchorColor);
            writer.WriteNumber(PropName_AnchorWidth, value.AnchorWidth);
            writer.WriteNumber(PropName_AnchorPadding, value.AnchorPadding);
            writer.WriteBoolean(PropName_VerticalFit, value.VerticalFit);
            writer.WriteBoolean(PropName_HorizontalFit, value.HorizontalFit);
            writer.WriteBoolean(PropName_IsForeground, value.IsForeground);
            writer.WritePropertyName(PropName_TextMode);
            // `TextMode` is written with the `ChartTitleMode` metadata, so its JSON form follows
            // that type info.
            System.Text.Json.JsonSerializer.Serialize(writer, value.TextMode, ChartTitleMode);
            // `WriteString` with a null string writes a JSON `null` for the key.
            writer.WriteString(PropName_TextResult, value.TextResult);
            writer.WriteString(PropName_PaneId, value.PaneId);
            writer.WriteBoolean(PropName_IsAlternateScale, value.IsAlternateScale);
            writer.WritePropertyName(PropName_OrnamentType);
            System.Text.Json.JsonSerializer.Serialize(writer, value.OrnamentType, OrnamentType);
            writer.WriteNumber(PropName_Left, value.Left);
            writer.WriteNumber(PropName_Right, value.Right);
            writer.WriteNumber(PropName_Top, value.Top);
            writer.WriteNumber(PropName_Bottom, value.Bottom);
            writer.WritePropertyName(PropName_Position);
            PointInTimeSerializeHandler(writer, value.Position);
            writer.WriteNumber(PropName_VerticalOffset, value.VerticalOffset);
            writer.WriteNumber(PropName_HorizontalOffset, value.HorizontalOffset);
            writer.WriteNumber(PropName_Margin, value.Margin);
            writer.WritePropertyName(PropName_Background);
            GradientColorSerializeHandler(writer, value.Background);
            writer.WritePropertyName(PropName_BorderColor);
            ColorSerializeHandler(writer, value.BorderColor);
            writer.WriteNumber(PropName_BorderWidth, value.BorderWidth);
            writer.WriteBoolean(PropName_BorderRounding, value.BorderRounding);
            writer.WriteString(PropName_Text, value.Text);
            writer.WritePropertyName(PropName_HorizontalAlignment);
            // Both alignment fields share the same `ContentAlignment` metadata, so they serialize
            // identically.
            System.Text.Json.JsonSerializer.Serialize(writer, value.HorizontalAlignment, ContentAlignment);
            writer.WritePropertyName(PropName_VerticalAlignment);
            System.Text.Json.JsonSerializer.Serialize(writer, value.VerticalAlignment, ContentAlignment);
            writer.WritePropertyName(PropName_LineDirection);
            System.Text.Json.JsonSerializer.Serialize(writer, value.LineDirection, LineDirection);
            writer.WriteBoolean(PropName_DrawLineArrowhead, value.DrawLineArrowhead);
            writer.WriteBoolean(PropName_UseCustomStyle, value.UseCustomStyle);
            writer.WritePropertyName(PropName_State);
            System.Text.Json.JsonSerializer.Serialize(writer, value.State, AxisValueLabelState);
            writer.WritePropertyName(PropName_ArrowStyle);
            System.Text.Json.JsonSerializer.Serialize(writer, value.ArrowStyle, ArrowStyle);
            writer.WriteBoolean(PropName_DoubleSidedArrow, value.DoubleSidedArrow);
            writer.WritePropertyName(PropName_BezierLineCurvePoint1);
            // With `NullablePoint` metadata, a Bezier point that has no value is written as JSON
            // `null` instead of being skipped.
            System.Text.Json.JsonSerializer.Serialize(writer, value.BezierLineCurvePoint1, NullablePoint);
            writer.WritePropertyName(PropName_BezierLineCurvePoint2);
            System.Text.Json.JsonSerializer.Serialize(writer, value.BezierLineCurvePoint2, NullablePoint);
            writer.WriteNumber(PropName_ArrowHeadSize, value.ArrowHeadSize);
            writer.WriteNumber(PropName_CircleRadius, value.CircleRadius);
            writer.WriteString(PropName_OrnamentId, value.OrnamentId);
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
            System.Text.Json.JsonSerializer.Serialize(writer, value.SelectedFontUnit, FontUnit);
            writer.WritePropertyName(PropName_TextColor);
            ColorSerializeHandler(writer, value.TextColor);
            // Closes the object opened at the start of the method, keeping the writer's depth
            // balanced for the caller.
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read fetches the type info from `Options` and stores it in the backing field
        /// through `??=`. Later reads return the cached instance without asking `Options` again.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties> RangePaintCollectionProperties
        {
            get => _RangePaintCollectionProperties ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties));
        }

        /// <summary>
        /// Builds the metadata for the collection type. When the options hold a runtime custom
        /// converter for it, `TryGetTypeInfoForRuntimeCustomConverter` supplies that info and the
        /// object description below is skipped.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties> Create_RangePaintCollectionProperties(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties> jsonTypeInfo))
            {
                // The object is created with its parameterless constructor. The reflection lookup,
                // which includes non-public constructors, only serves attributes on that
                // constructor. No parameterised-constructor path exists, so reading always builds
                // a default instance first.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties> objectInfo = new()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => RangePaintCollectionPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = RangePaintCollectionPropertiesSerializeHandler
                };

                // Turns the description into a `JsonTypeInfo` bound to these options, with the
                // fast-path handler attached for serialization.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null `NumberHandling` leaves number handling to the options' default.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both paths, so even a converter-backed info records this context as the
            // resolver it came from.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes exactly one property, `Intervals`, read through a static getter that casts the
        /// boxed object. No `Setter` is given, so this metadata offers no way to assign a new
        /// collection during deserialization.
        /// </summary>
        private static JsonPropertyInfo[] RangePaintCollectionPropertiesPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];

            var info0 = new JsonPropertyInfoValues<ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties>>()
            {
                // These flags describe `Intervals` as a public, non-virtual property with no
                // converter, ignore condition, `JsonInclude` or extension-data role. The JSON key
                // therefore falls back to the CLR name under the options' naming policy.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties)obj).Intervals,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Intervals",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties).GetProperty("Intervals", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties>), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties>>(options, info0);
            // Marks the getter's result as non-nullable. When the options respect nullable
            // annotations, a null `Intervals` value can then be rejected during serialization.
            properties[0].IsGetNullable = false;

            return properties;
        }

        /// <summary>
        /// This fast path writes `{"Intervals": ...}` directly without consulting the property
        /// metadata. Any property added in `RangePaintCollectionPropertiesPropInit` must also be
        /// written here, or the two paths will disagree.
        /// </summary>
        private void RangePaintCollectionPropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties value)
        {
            // A null collection object becomes JSON `null`, mirroring the label handler.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Intervals);
            // The collection handler alone decides how the intervals and a possible null list are
            // written.
            ObservableCollectionRangePaintIntervalPropertiesSerializeHandler(writer, value.Intervals);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Uses the same lazy caching pattern, so the interval metadata is resolved once per
        /// context instance and then reused.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties> RangePaintIntervalProperties
        {
            get => _RangePaintIntervalProperties ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties));
        }
    }
}
