/*
 * Builds the System.Text.Json property metadata for the TimeChart AxisAnnotationProperties type
 * inside the ReadOnlyCalculationResultContext serializer context. AxisAnnotationPropertiesPropInit
 * fills a fixed 13-slot array with one JsonPropertyInfo per serialized property. Each
 * JsonPropertyInfo is made from a JsonPropertyInfoValues record whose static getter and setter
 * lambdas cast the boxed instance to its declaring type, so values are read and written without
 * reflection-based member access. Twelve entries belong to AxisAnnotationProperties itself, and
 * the last, ChannelId, comes from ChannelIdPropertiesBase. Nullable annotations are off for this
 * file, so the three reference-typed entries that must not hold null are flagged explicitly after
 * they are created.
 */
#nullable disable annotations

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    /// <summary>
    /// Takes the options the context serves and returns the complete property list for
    /// AxisAnnotationProperties. Every JsonPropertyInfo is created against these same options, so
    /// converters, naming policy and number handling are looked up from them rather than fixed
    /// here.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] AxisAnnotationPropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // The length must equal the number of slots filled below, and each index from 0 to 12 is
        // assigned exactly once. To add a serialized property, enlarge the array and fill the new
        // slot. A property of the type that has no slot here is left out of the JSON in both
        // directions.
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[13];

        // Every entry follows this pattern. The Getter receives the instance as object and casts
        // it to the declaring type, and the Setter casts the same way before assigning. If an
        // object of another type were passed, the cast would throw InvalidCastException. For
        // IsForeground, a JSON true or false maps directly onto the bool property.
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Boolean>
        {
            // IsProperty, IsPublic and IsVirtual describe the member itself. A null Converter,
            // IgnoreCondition and NumberHandling leave those choices to the options. A null
            // JsonPropertyName makes the JSON name equal to PropertyName after any naming policy
            // in the options. AttributeProviderFactory finds the property by name, binding flags,
            // return type and an empty parameter list, which excludes indexers. It runs only when
            // attribute information is requested.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).IsForeground,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).IsForeground = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IsForeground",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("IsForeground", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Boolean), [], null),
        };

        // CreatePropertyInfo turns the description into a JsonPropertyInfo bound to the options.
        // The slot index fixes this entry's position, and with no Order set on any entry,
        // properties are written in slot order.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, info0);

        // UseAlternateScale follows the same bool pattern as IsForeground, with its own static
        // getter and setter.
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Boolean>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).UseAlternateScale,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).UseAlternateScale = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "UseAlternateScale",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("UseAlternateScale", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Boolean), [], null),
        };

        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, info1);

        // DrawBetweenObservations is another plain bool entry, so missing JSON leaves the
        // instance's current value untouched.
        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Boolean>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).DrawBetweenObservations,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).DrawBetweenObservations = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "DrawBetweenObservations",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("DrawBetweenObservations", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Boolean), [], null),
        };

        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, info2);

        // Orientation is the WPF enum with Horizontal and Vertical members. With no converter
        // named here and default options, it is written as its underlying number, for example 1
        // for Vertical. A string form requires an enum converter supplied through the options.
        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Controls.Orientation>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).Orientation,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).Orientation = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Orientation",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("Orientation", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Controls.Orientation), [], null),
        };

        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Controls.Orientation>(options, info3);

        // PositionValue is a double under the options' number handling. With the default strict
        // handling, NaN or an infinite value cannot be written and causes serialization to fail,
        // unless the options allow named floating-point literals.
        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).PositionValue,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).PositionValue = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "PositionValue",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("PositionValue", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Double), [], null),
        };

        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Double>(options, info4);

        // PositionPointInTime is typed as PointInTime. Its JSON form comes from whatever converter
        // or metadata the options resolve for that type, because this entry names none.
        var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.PointInTime>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).PositionPointInTime,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).PositionPointInTime = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "PositionPointInTime",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("PositionPointInTime", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Entities.PointInTime), [], null),
        };

        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.PointInTime>(options, info5);
        // Marks the getter as never returning null. When the options respect nullable annotations,
        // a null PositionPointInTime makes serialization throw. When that setting is off, the flag
        // has no effect and null is written as JSON null.
        properties[5].IsGetNullable = false;
        // The setter side of the same rule applies. Under respected nullable annotations, a JSON
        // null for PositionPointInTime fails deserialization instead of being assigned.
        properties[5].IsSetNullable = false;

        // UseCustomStyle is a plain bool entry. It carries no condition on the Color, LineWidth or
        // LineDashStyle entries that follow, so all of them are written whatever its value.
        var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Boolean>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).UseCustomStyle,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).UseCustomStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "UseCustomStyle",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("UseCustomStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Boolean), [], null),
        };

        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, info6);

        // Color is the WPF Media struct. Because it is a value type, no nullability flags apply.
        // Its JSON shape depends on the converter or metadata the options resolve for that struct.
        var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).Color,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).Color = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Color",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("Color", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), [], null),
        };

        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info7);

        // LineWidth is a double and follows the same finite-value rule as PositionValue under
        // default number handling. For example, a width of 1.5 round-trips as the number 1.5.
        var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).LineWidth,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).LineWidth = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "LineWidth",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("LineWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Double), [], null),
        };

        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Double>(options, info8);

        // The property and its type share the name LineDashStyle. The type is fully qualified
        // here, and the lambdas access the member on the instance, so neither reading is
        // ambiguous. How its values look in JSON depends on the converter the options resolve.
        var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).LineDashStyle,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).LineDashStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "LineDashStyle",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("LineDashStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), [], null),
        };

        properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(options, info9);

        // AxisLabel holds an AxisAnnotationValueLabelProperties value. It is serialized through
        // the metadata the options resolve for that type, so its contents nest under the AxisLabel
        // name.
        var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationValueLabelProperties>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).AxisLabel,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).AxisLabel = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "AxisLabel",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("AxisLabel", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationValueLabelProperties), [], null),
        };

        properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationValueLabelProperties>(options, info10);
        // As with PositionPointInTime, AxisLabel is declared never null for reading and writing.
        // Under respected nullable annotations, a null value on write or a JSON null on read
        // raises an error.
        properties[10].IsGetNullable = false;
        properties[10].IsSetNullable = false;

        // Label is an OrnamentProperties value, distinct from AxisLabel. Both are nested values
        // and both receive the non-null flags.
        var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).Label,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)obj).Label = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Label",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties).GetProperty("Label", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties), [], null),
        };

        properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>(options, info11);
        // The non-null rule is applied to Label for both reading and writing, matching slots 5 and
        // 10.
        properties[11].IsGetNullable = false;
        properties[11].IsSetNullable = false;

        // ChannelId is declared on ChannelIdPropertiesBase, so DeclaringType, the getter and
        // setter casts, and the reflection lookup all use the base type. The cast succeeds only
        // because the instances handed in derive from that base.
        var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ChannelIdPropertiesBase),
            Converter = null,
            Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
            Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ChannelId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), [], null),
        };

        // ChannelId gets no nullability flags, so it keeps the default for a reference type. A
        // null string is written as JSON null, and a JSON null is read back as null even when
        // nullable annotations are respected.
        properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info12);

        // The filled array is returned in slot order, with the twelve AxisAnnotationProperties
        // members first and the base-class ChannelId last.
        return properties;
    }
}
