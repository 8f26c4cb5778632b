/*
 * Supplies the serializer's property metadata for the time-chart OrnamentProperties type, inside a
 * JsonSerializerContext that reads and writes members through precompiled delegates instead of
 * reflecting over them. The single method fills a 44-slot array of JsonPropertyInfo, one slot per
 * member. Slots 0 to 35 are declared on OrnamentProperties, slot 36 on AnnotationProperties, and
 * slots 37 to 43 on StyleFontPropertiesBase. Each entry pairs a JSON name with static getter and
 * setter lambdas that cast the object and touch the property directly. Three entries are marked
 * ignored and carry no accessors. Every entry is bound to the caller's options, and with no order
 * values set, array position decides the order in which properties are written.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common.Translations;
    using System;
    using System.Windows;
    using System.Text.Json.Serialization.Metadata;
    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds and returns the property list for OrnamentProperties, bound to the given options.
        /// Each entry is first described by a JsonPropertyInfoValues&lt;T&gt; record and then
        /// turned into a JsonPropertyInfo by JsonMetadataServices.CreatePropertyInfo. That call
        /// ties the entry to the options, so the naming policy, converters and number handling in
        /// those options apply to it. The method keeps no state and creates a new array on every
        /// call, so two calls with different options give independent lists.
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TimeChartOrnamentPropertiesPropInit(System.Text.Json.JsonSerializerOptions options)
        {
            // The length must equal the number of entries filled below, indices 0 to 43. To add a
            // member, raise this count and give the member the next index. A slot left unset stays
            // null in the returned array, and writing to index 44 or higher throws
            // IndexOutOfRangeException at run time.
            var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[44];

            // IsForeground is a plain bool, so only JSON true or false can be read into it; a
            // quoted "true" fails with a JsonException. Converter and NumberHandling are null
            // here, as in every entry of this method, so the handling for each type comes from the
            // options the caller supplied.
            var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).IsForeground,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).IsForeground = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsForeground",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("IsForeground", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };
            // CreatePropertyInfo turns the record into a live JsonPropertyInfo. Because
            // JsonPropertyName is null, the JSON key is derived from PropertyName through the
            // options' naming policy. With no policy, a true value is written as "IsForeground":
            // true; a camel-case policy writes "isForeground": true instead.
            properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info0);

            // TextMode holds a ChartTitleMode enum and has no converter of its own, so enum values
            // are handled by whatever the options provide. Under default options an enum is
            // written as its underlying number rather than its member name. Renaming a member
            // therefore keeps stored JSON readable, but changing its numeric value does not.
            var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).TextMode,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).TextMode = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("TextMode", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode), System.Array.Empty<Type>(), null),
            };
            // Slot 1 places TextMode right after IsForeground in the written object. Since no
            // entry sets an order value, array position alone decides the output order, and moving
            // entries changes the layout of the emitted JSON.
            properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>(options, info1);

            // TextResult is a string with no nullability flags set on its entry. Under default
            // options, a null value is written as JSON null and a JSON null is read back as null.
            // Compare Text at slot 22, where both flags are turned off.
            var info2 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).TextResult,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).TextResult = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextResult",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("TextResult", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };
            properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);

            // ExpressionContext is listed only so that it is excluded. IgnoreCondition Always
            // means the serializer neither writes nor reads it, which is why Getter and Setter can
            // both be null. Its value type is given as object, and AttributeProviderFactory
            // returns null, so no reflection lookup is made for its attributes.
            var info3 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExpressionContext",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            // Even though ExpressionContext is ignored, it keeps its slot. A JSON key with that
            // name is not bound to the object on read, so the member keeps whatever value the
            // object had when it was created.
            properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info3);

            // PaneId is a string passed through unchanged in both directions. An empty string and
            // null stay distinct in the JSON, written as "" and null.
            var info4 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).PaneId,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).PaneId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PaneId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("PaneId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };
            properties[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);

            // IsAlternateScale follows the same bool rules as IsForeground. A JSON object that
            // lacks this key leaves the property at the value the new object already had, because
            // a setter only runs for keys that are present in the input.
            var info5 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).IsAlternateScale,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).IsAlternateScale = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsAlternateScale",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("IsAlternateScale", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };
            properties[5] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info5);

            // OrnamentType is an enum. Default enum handling accepts any JSON integer that fits
            // the underlying type, even one that matches no defined member, and stores that raw
            // value. Code that reads this property after deserialization therefore cannot assume
            // it holds one of the named members.
            var info6 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).OrnamentType,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).OrnamentType = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OrnamentType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("OrnamentType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType), System.Array.Empty<Type>(), null),
            };
            properties[6] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType>(options, info6);

            // Left, Right, Top and Bottom in slots 7 to 10 are doubles. Under default options,
            // reading accepts only bare JSON numbers, not quoted ones, and writing NaN or an
            // infinity fails. Options that allow named floating-point literals write such values
            // as strings, for example "NaN".
            var info7 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Left,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Left = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Left",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Left", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(double), System.Array.Empty<Type>(), null),
            };
            properties[7] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info7);

            // Right gets its own getter and setter, each casting to OrnamentProperties. If the
            // serializer were handed an object that is neither that type nor a subclass, the cast
            // would throw InvalidCastException. That ties this list to OrnamentProperties and its
            // subclasses.
            var info8 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Right,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Right = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Right",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Right", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(double), System.Array.Empty<Type>(), null),
            };
            properties[8] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info8);

            // Top sits at slot 9, between Right and Bottom, so it is written in that position
            // among the four edge values.
            var info9 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Top,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Top = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Top",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Top", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(double), System.Array.Empty<Type>(), null),
            };
            properties[9] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info9);

            var info10 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Bottom,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Bottom = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Bottom",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Bottom", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(double), System.Array.Empty<Type>(), null),
            };
            properties[10] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info10);

            // Position has the type PointInTime, which lives in ZallaRen.Common.Entities. This
            // entry gives no converter, so how it looks in JSON depends on the type information
            // the options or this context provide for PointInTime, not on anything set here.
            var info11 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.Common.Entities.PointInTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Position,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Position = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Position",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Position", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.Common.Entities.PointInTime), System.Array.Empty<Type>(), null),
            };
            properties[11] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.Common.Entities.PointInTime>(options, info11);

            // VerticalOffset accepts negative and fractional values as well as positive ones.
            // Nothing in this entry limits the range, so any limit has to come from the property's
            // own setter, which the lambda calls directly.
            var info12 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalOffset,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalOffset = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VerticalOffset",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("VerticalOffset", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(double), System.Array.Empty<Type>(), null),
            };
            properties[12] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info12);

            // HorizontalOffset at slot 13 is the horizontal counterpart of VerticalOffset and
            // follows the same double rules.
            var info13 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalOffset,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalOffset = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HorizontalOffset",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("HorizontalOffset", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(double), System.Array.Empty<Type>(), null),
            };
            properties[13] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info13);

            // Margin is a double like the offsets. On read, values are set one key at a time in
            // the order the keys appear in the JSON. A setter that depends on another property may
            // therefore run before or after that other property has been set.
            var info14 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Margin,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Margin = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Margin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Margin", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(double), System.Array.Empty<Type>(), null),
            };
            properties[14] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info14);

            // HorizontalFit and VerticalFit are the only entries flagged IsVirtual. Their lambdas
            // call the property through a cast to OrnamentProperties, and because the property is
            // virtual, that call reaches a subclass override when the object is a subclass
            // instance.
            var info15 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalFit,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalFit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HorizontalFit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("HorizontalFit", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };
            properties[15] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info15);

            // VerticalFit mirrors HorizontalFit: it is a virtual bool with the same dispatch
            // through the cast.
            var info16 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalFit,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalFit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VerticalFit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("VerticalFit", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };
            properties[16] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info16);

            // Background is a GradientColor. It is written without a namespace in the type
            // arguments, but the using directives resolve it to
            // ZallaRen.AnalyticsProperties.Analyses.GradientColor, as the reflection lookup in
            // AttributeProviderFactory spells out in full.
            var info17 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<GradientColor>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Background,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Background = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Background",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Background", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), System.Array.Empty<Type>(), null),
            };
            // The entry is created first and its nullability flags are set afterwards, because
            // those flags live on the JsonPropertyInfo rather than on the values record.
            properties[17] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<GradientColor>(options, info17);
            // IsGetNullable false marks the getter as one that should not return null. This only
            // takes effect when the options enable respecting nullable annotations; then writing
            // an object whose Background is null throws instead of emitting null. With that option
            // off, null is written as JSON null.
            properties[17].IsGetNullable = false;
            // IsSetNullable false is the read-side counterpart. When nullable annotations are
            // respected, a JSON null for Background throws instead of reaching the setter;
            // otherwise null is passed to the setter.
            properties[17].IsSetNullable = false;

            // BackgroundColor is ignored like ExpressionContext, with no getter or setter. Unlike
            // that entry, its type is recorded as Color, and AttributeProviderFactory still finds
            // it by reflection, so its attributes stay visible to anything that inspects this
            // metadata.
            var info18 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BackgroundColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BackgroundColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Windows.Media.Color), System.Array.Empty<Type>(), null),
            };
            properties[18] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info18);

            // BorderColor is a WPF Color and has no converter set here. Its JSON form depends on
            // what the options or this context supply for System.Windows.Media.Color, the same
            // type used by TextColor at slot 43.
            var info19 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderColor,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BorderColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Windows.Media.Color), System.Array.Empty<Type>(), null),
            };
            properties[19] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info19);

            // BorderWidth is a double with no range rule in this metadata. A negative width read
            // from JSON is passed to the setter unchanged.
            var info20 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderWidth,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BorderWidth", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(double), System.Array.Empty<Type>(), null),
            };
            properties[20] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info20);

            // BorderRounding is another plain bool and follows the same true-or-false rules as
            // IsForeground.
            var info21 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderRounding,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderRounding = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderRounding",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BorderRounding", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };
            properties[21] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info21);

            // Text is the second entry whose nullability flags are turned off. Renaming the
            // property breaks these lambdas at compile time, but the PropertyName string and the
            // name passed to GetProperty must be changed by hand. A stale PropertyName would also
            // change the JSON key, so previously stored data would no longer map to this property.
            var info22 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Text,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Text = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Text",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Text", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };
            properties[22] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info22);
            // When nullable annotations are respected, writing an object whose Text is null
            // throws. With that option off, this flag has no effect.
            properties[22].IsGetNullable = false;
            // On read, under the same option, a JSON "Text": null throws. A missing Text key is
            // not a null value and leaves the property untouched.
            properties[22].IsSetNullable = false;

            // HorizontalAlignment and VerticalAlignment are typed as TimeChart.ContentAlignment,
            // fully qualified here even though System.Windows is imported. The property names
            // happen to match WPF's, but their type does not.
            var info23 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalAlignment = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HorizontalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("HorizontalAlignment", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment), System.Array.Empty<Type>(), null),
            };
            properties[23] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment>(options, info23);

            var info24 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalAlignment = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VerticalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("VerticalAlignment", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment), System.Array.Empty<Type>(), null),
            };
            properties[24] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment>(options, info24);

            // LineDirection uses an enum from ZallaRen.Common.Enums, outside this project's
            // namespaces. With numeric enum handling, changing that enum's numeric values changes
            // what previously stored ornaments read back as.
            var info25 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.Common.Enums.LineDirection>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).LineDirection,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).LineDirection = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineDirection",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("LineDirection", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.Common.Enums.LineDirection), System.Array.Empty<Type>(), null),
            };
            properties[25] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.Common.Enums.LineDirection>(options, info25);

            // DrawLineArrowhead is a bool set only when its key is present. Each key is applied on
            // its own, so nothing here checks it against LineDirection or ArrowStyle.
            var info26 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).DrawLineArrowhead,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).DrawLineArrowhead = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DrawLineArrowhead",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("DrawLineArrowhead", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };
            properties[26] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info26);

            var info27 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).UseCustomStyle,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).UseCustomStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UseCustomStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("UseCustomStyle", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };
            properties[27] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info27);

            // State is typed AxisValueLabelState even though it sits on OrnamentProperties. This
            // metadata records only the type; no relation to OrnamentType is checked during reads,
            // where each key is set independently.
            var info28 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).State,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).State = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "State",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("State", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState), System.Array.Empty<Type>(), null),
            };
            properties[28] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState>(options, info28);

            // ArrowStyle comes from ZallaRen.Common.Enums like LineDirection and follows the same
            // enum rules; DoubleSidedArrow at slot 30 is its bool companion.
            var info29 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.Common.Enums.ArrowStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).ArrowStyle,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).ArrowStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArrowStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("ArrowStyle", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.Common.Enums.ArrowStyle), System.Array.Empty<Type>(), null),
            };
            properties[29] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.Common.Enums.ArrowStyle>(options, info29);

            var info30 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).DoubleSidedArrow,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).DoubleSidedArrow = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DoubleSidedArrow",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("DoubleSidedArrow", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null),
            };
            properties[30] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info30);

            // BezierLineCurvePoint1 is a nullable WPF Point. Under default options a null value is
            // written as JSON null, unless the options ignore nulls when writing, and reading null
            // sets the property to null. A present value goes through whatever the options provide
            // for Point.
            var info31 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Windows.Point?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BezierLineCurvePoint1,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BezierLineCurvePoint1 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BezierLineCurvePoint1",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BezierLineCurvePoint1", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Windows.Point?), System.Array.Empty<Type>(), null),
            };
            properties[31] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Windows.Point?>(options, info31);

            // BezierLineCurvePoint2 follows the same nullable Point rules as
            // BezierLineCurvePoint1.
            var info32 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Windows.Point?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BezierLineCurvePoint2,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BezierLineCurvePoint2 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BezierLineCurvePoint2",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BezierLineCurvePoint2", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Windows.Point?), System.Array.Empty<Type>(), null),
            };
            properties[32] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Windows.Point?>(options, info32);

            // ArrowHeadSize and CircleRadius are ints. Under default number handling, JSON 8 reads
            // as 8, while 8.5, a quoted "8", or a number beyond the int range fails with a
            // JsonException.
            var info33 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).ArrowHeadSize,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).ArrowHeadSize = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArrowHeadSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("ArrowHeadSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), System.Array.Empty<Type>(), null),
            };
            properties[33] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info33);

            var info34 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).CircleRadius,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).CircleRadius = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CircleRadius",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("CircleRadius", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), System.Array.Empty<Type>(), null),
            };
            properties[34] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info34);

            // Parent is ignored in the same way as ExpressionContext, with an object type and no
            // attribute lookup. Because it is never read, any object it refers to is not walked
            // during serialization, and a JSON key named Parent is not bound on read.
            var info35 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Parent",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            // Slot 35 is the last member declared on OrnamentProperties itself; slots 36 to 43
            // belong to other declaring types.
            properties[35] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info35);

            // OrnamentId is declared on AnnotationProperties, so its lambdas cast to that type.
            // The object being serialized must therefore also be an AnnotationProperties, or the
            // cast fails when this entry is read or written.
            var info36 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.AnnotationProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.AnnotationProperties)obj).OrnamentId,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.AnnotationProperties)obj).OrnamentId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OrnamentId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.AnnotationProperties).GetProperty("OrnamentId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null),
            };
            properties[36] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info36);

            // Slots 37 to 43 come from StyleFontPropertiesBase and cast to that base type. Here
            // the type argument is the imported System.Windows.FontStyle, the same type that
            // CreatePropertyInfo names in full on the matching statement.
            var info37 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<FontStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStyle,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontStyle", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Windows.FontStyle), System.Array.Empty<Type>(), null),
            };
            properties[37] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Windows.FontStyle>(options, info37);

            // FontWeight is a WPF struct with no converter given here, so, like FontStyle, its
            // JSON form depends on what the options provide for it.
            var info38 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<FontWeight>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontWeight,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontWeight = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontWeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontWeight", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Windows.FontWeight), System.Array.Empty<Type>(), null),
            };
            properties[38] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Windows.FontWeight>(options, info38);

            // FontStretch completes the three WPF font structs, and its handling is likewise left
            // to the options.
            var info39 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<FontStretch>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStretch,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStretch = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontStretch",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontStretch", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Windows.FontStretch), System.Array.Empty<Type>(), null),
            };
            properties[39] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Windows.FontStretch>(options, info39);

            // FontFamily is a WPF class rather than a struct. No nullability flags are set on this
            // entry, so a null family is written as, and read from, JSON null.
            var info40 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Windows.Media.FontFamily>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontFamily,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontFamily = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontFamily",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontFamily", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Windows.Media.FontFamily), System.Array.Empty<Type>(), null),
            };
            properties[40] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.FontFamily>(options, info40);

            // FontSize is a plain double, and this metadata does not relate it to
            // SelectedFontUnit. Because keys are applied in document order, if either setter
            // depends on the other, it sees whichever of the two arrived first in the JSON.
            var info41 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontSize,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontSize = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(double), System.Array.Empty<Type>(), null),
            };
            properties[41] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info41);

            // SelectedFontUnit is a FontUnit enum from the Analyses namespace, handled by the same
            // default enum rules as the other enum entries.
            var info42 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.FontUnit>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).SelectedFontUnit,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).SelectedFontUnit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SelectedFontUnit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("SelectedFontUnit", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.FontUnit), System.Array.Empty<Type>(), null),
            };
            properties[42] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.FontUnit>(options, info42);

            // TextColor is the last entry. It is a WPF Color, read and written through the
            // StyleFontPropertiesBase cast like the other font entries.
            var info43 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).TextColor,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).TextColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("TextColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Windows.Media.Color), System.Array.Empty<Type>(), null),
            };
            properties[43] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info43);

            // All 44 slots are filled when the array is returned. When the serializer builds the
            // type's metadata it checks the JSON names for clashes; two entries that resolve to
            // the same key, for example after a naming policy maps two members to the same name,
            // raise an InvalidOperationException.
            return properties;
        }
    }
}
