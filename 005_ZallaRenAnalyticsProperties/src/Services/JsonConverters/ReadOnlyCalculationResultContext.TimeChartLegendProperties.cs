/*
 * Describes the time-chart legend settings type to System.Text.Json as an explicit list of 34
 * property descriptors, so the serializer reads and writes it through fixed getter and setter
 * delegates instead of finding members by reflection. The single method takes the active options
 * and fills one array slot per property in a fixed order. It binds each descriptor to those
 * options through JsonMetadataServices and returns the finished array to its caller. Two slots
 * describe members that are always ignored, and the last seven describe members declared on
 * FontPropertiesBase rather than on the legend type. No state is kept between calls.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds a fresh array of new descriptors on every call, each created against the options
        /// passed in, so the result is tied to that JsonSerializerOptions instance. The method
        /// reads no instance state of the context, which is why it can be static; all delegates
        /// inside are static lambdas that capture nothing.
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TimeChartLegendPropertiesPropInit(System.Text.Json.JsonSerializerOptions options)
        {
            // The length 34 equals the number of slots filled below, 0 through 33. A new property
            // needs a larger length and the next free index. A 35th assignment without a larger
            // length throws IndexOutOfRangeException, and a length larger than the slots filled
            // leaves null entries in the returned array.
            var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[34];
            // Each JsonPropertyInfoValues block only describes a property: its CLR name, declaring
            // type, typed accessors and per-property overrides. Null in Converter, IgnoreCondition
            // and NumberHandling means no override, so those settings come from the options. The
            // getter and setter cast the object they receive to the legend type; an object of
            // another type would fail with InvalidCastException.
            var actualShowLegendInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ActualShowLegend,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ActualShowLegend = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ActualShowLegend",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("ActualShowLegend", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // CreatePropertyInfo turns the description into a JsonPropertyInfo bound to options.
            // JsonPropertyName is null, so the JSON key is derived from PropertyName through
            // options.PropertyNamingPolicy. With no policy the key stays ActualShowLegend, and
            // with the camel-case policy it becomes actualShowLegend.
            properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, actualShowLegendInfo);
            // ExpressionContext is typed as object and marked JsonIgnoreCondition.Always, so the
            // serializer never writes it. If the input contains a key with that name, the key is
            // not applied to the property.
            var expressionContextInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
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
            // Getter and Setter are null and AttributeProviderFactory returns null, so this slot
            // has no way to reach the value and offers no attributes; it only records that the
            // member is excluded. If the Always condition is removed, accessors must be supplied
            // too; with them null the property would still be neither written nor read.
            properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, expressionContextInfo);
            // Location is typed as the LegendLocation enum. Converter is null, so the enum
            // converter from the options is used. By default that converter writes the underlying
            // numeric value; only a string-enum converter registered in the options writes the
            // member name instead.
            var locationInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation>
            {
                // The getter, the setter and the reflection lookup in this block all name the same
                // legend type, and the property type appears again in the CreatePropertyInfo call
                // below. All of these must change together if the member moves or changes type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Location,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Location = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Location",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Location", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation), types: [], modifiers: null),
            };
            // This method does no range check. Whatever value the chosen converter produces goes
            // straight to the Location setter, so any validation must live in that setter or in
            // the converter.
            properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation>(options, locationInfo);
            // When the JSON lacks the ShowAnalysisInLegend key, its setter is never called. The
            // property then keeps whatever value the legend object had after construction, so
            // missing keys fall back to the type's own defaults.
            var showAnalysisInLegendInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ShowAnalysisInLegend,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ShowAnalysisInLegend = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShowAnalysisInLegend",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("ShowAnalysisInLegend", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // The array position is the order in which the descriptors reach the serializer. With
            // no explicit property order, keys are written in this order, so moving an entry
            // changes the key order of the output JSON without changing what it contains.
            properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, showAnalysisInLegendInfo);
            // If the input repeats the ShowListDescriptionInLegend key, the setter runs once per
            // occurrence under default options, and the later value is the one that stays on the
            // object.
            var showListDescriptionInLegendInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ShowListDescriptionInLegend,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ShowListDescriptionInLegend = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShowListDescriptionInLegend",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("ShowListDescriptionInLegend", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // Like every bool slot here, this value is written as a JSON true or false literal. It
            // is never written as a quoted string or a number, and number-handling options do not
            // apply to it.
            properties[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, showListDescriptionInLegendInfo);
            // ShowLegend and ActualShowLegend are separate entries with separate accessors. Both
            // values are written to the JSON, and each is restored through its own setter; nothing
            // in this method links one to the other.
            var showLegendInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ShowLegend,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ShowLegend = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShowLegend",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("ShowLegend", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // Key matching on read is exact unless options.PropertyNameCaseInsensitive is set.
            // With that option, a key spelled showlegend or SHOWLEGEND also reaches the ShowLegend
            // setter.
            properties[5] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, showLegendInfo);
            // The lookup passes both Public and NonPublic instance flags, so it still finds
            // ShowLegendLabels if the property's accessibility changes, as long as its name and
            // bool type stay the same.
            var showLegendLabelsInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ShowLegendLabels,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).ShowLegendLabels = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShowLegendLabels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("ShowLegendLabels", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // The type argument of CreatePropertyInfo, the type argument of JsonPropertyInfoValues
            // and the returnType in the reflection lookup all say bool. They must agree, or the
            // metadata no longer matches the real property.
            properties[6] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, showLegendLabelsInfo);
            // Background holds a GradientColor. Its converter is resolved from the options for
            // that type, so the JSON shape of the gradient is decided there, not in this method.
            var backgroundInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
            {
                // This is the only descriptor in the method whose created JsonPropertyInfo is
                // changed after creation; the two nullability flags are set on it just below.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Background,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Background = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Background",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Background", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), types: [], modifiers: null),
            };
            // The created object is stored first and then changed through properties[7]. The flags
            // must be set before the type metadata that contains this descriptor is locked; after
            // locking, the descriptor is read-only and a change throws InvalidOperationException.
            properties[7] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, backgroundInfo);
            // IsGetNullable false marks the getter as never returning null. When the options
            // respect nullable annotations, serializing a legend whose Background is null fails
            // instead of writing JSON null.
            properties[7].IsGetNullable = false;
            // IsSetNullable false does the same on read: when nullable annotations are respected,
            // a JSON null for Background is rejected rather than assigned. With that option off,
            // both flags have no effect. No other slot sets either flag, so the other
            // reference-typed entries keep the default that allows null.
            properties[7].IsSetNullable = false;
            // BackgroundColor is a Color member that is excluded with JsonIgnoreCondition.Always,
            // so only Background carries the legend background in serialized form. Any link
            // between the two members lives in the legend type, not here.
            var backgroundColorInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color>
            {
                // Unlike ExpressionContext, this ignored entry still provides a reflection-based
                // attribute provider. Attribute lookups on the excluded member therefore keep
                // working even though no getter or setter is given.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BackgroundColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("BackgroundColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.Media.Color), types: [], modifiers: null),
            };
            // Slot 8 is filled even though the member is never serialized. Removing the entry
            // would shift every later index down by one and would need a smaller array length to
            // avoid a null slot at the end.
            properties[8] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, backgroundColorInfo);
            // BorderColor is a Color with real accessors, so unlike BackgroundColor it is written
            // and read. The JSON form it takes is decided by whatever converter the options supply
            // for Color.
            var borderColorInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color>
            {
                // The getter returns the struct by value, so the serializer works on a copy of
                // BorderColor. The setter is the only way a value read from JSON reaches the
                // legend object.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).BorderColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).BorderColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("BorderColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.Media.Color), types: [], modifiers: null),
            };
            // Color is a value type, so this slot needs no nullability flags; those flags matter
            // only for reference-typed members such as Background.
            properties[9] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, borderColorInfo);
            // BorderWidth is a double. NumberHandling is null, so the options decide how it is
            // read and written. By default only a bare JSON number is accepted, so a quoted value
            // such as "1.5" fails. NaN or infinity can be neither written nor read unless the
            // options allow named floating-point literals.
            var borderWidthInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).BorderWidth,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).BorderWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("BorderWidth", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // Nothing here checks the range of BorderWidth. A negative width such as -2 in the
            // JSON reaches the setter unchanged.
            properties[10] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, borderWidthInfo);
            // Like the other flags, BorderRounding accepts only JSON true or false. A number such
            // as 1 fails with a JsonException rather than being treated as true.
            var borderRoundingInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).BorderRounding,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).BorderRounding = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderRounding",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("BorderRounding", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // IsPublic true together with HasJsonInclude false describes a public member that
            // needs no JsonInclude attribute. Setting IsPublic to false without HasJsonInclude
            // would lead the serializer to leave the property out.
            properties[11] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, borderRoundingInfo);
            // LayoutMode uses the LegendLayoutMode enum from the shared enums namespace, while
            // Location uses LegendLocation from the analyses namespace. Whichever enum converter
            // the options provide handles both.
            var layoutModeInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Enums.LegendLayoutMode>
            {
                // Under the default numeric enum handling, renaming a LegendLayoutMode member
                // leaves stored JSON readable, but reordering or renumbering its values changes
                // what an existing number maps to.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).LayoutMode,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).LayoutMode = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LayoutMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("LayoutMode", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Enums.LegendLayoutMode), types: [], modifiers: null),
            };
            // Changing the type of LayoutMode needs four matching edits: the
            // JsonPropertyInfoValues type argument, the type the lambdas work with, the returnType
            // in the lookup and the CreatePropertyInfo type argument.
            properties[12] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.LegendLayoutMode>(options, layoutModeInfo);
            // Left, Right, Top and Bottom are four independent doubles. Nothing here relates them
            // to each other or to Location, so the JSON may carry any combination and each value
            // goes to its own setter.
            var leftInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Left,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Left = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Left",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Left", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // NumberHandling could be set on this entry alone to change how Left is read. Left it
            // null, Left follows the global setting in the options like the other doubles.
            properties[13] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, leftInfo);
            // Right's descriptor differs from Left's only in its name and accessors. If an edit
            // leaves one lambda on the wrong property, values are silently swapped on a round
            // trip, so the name, both lambdas and the lookup string must change together.
            var rightInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Right,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Right = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Right",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Right", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // Under no naming policy the JSON key for this slot is Right; under the camel-case
            // policy it is right.
            properties[14] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, rightInfo);
            // A missing Top key leaves the existing Top value in place; the property is not reset
            // to 0.
            var topInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Top,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Top = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Top",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Top", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // This entry sets no IgnoreCondition of its own, so a Top of 0 is still written unless
            // the options' default ignore condition skips default values when writing.
            properties[15] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, topInfo);
            // The getter is typed as returning double, so the serializer gets the value without
            // boxing it, even though the object argument arrives as object.
            var bottomInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Bottom,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Bottom = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Bottom",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Bottom", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // AttributeProviderFactory looks Bottom up with returnType double. If Bottom's type
            // changes and the lookup is not updated, GetProperty returns null and attributes on
            // Bottom are no longer found.
            properties[16] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, bottomInfo);
            // Margin is a single double, not a per-side value, so a JSON object or array in its
            // place fails to read.
            var marginInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Margin,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Margin = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Margin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Margin", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // When the options allow named floating-point literals, a Margin of NaN is written as
            // the string "NaN" and read back the same way. Without that setting, writing NaN
            // fails.
            properties[17] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, marginInfo);
            // Spacing is another plain double. All ten double slots in this method share the same
            // options-driven handling, because none of them sets NumberHandling.
            var spacingInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Spacing,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Spacing = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Spacing",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Spacing", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // If options.NumberHandling includes AllowReadingFromString, "4" for Spacing reads as
            // 4. Otherwise it throws a JsonException.
            properties[18] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, spacingInfo);
            // HorizontalFit and VerticalFit are separate bool entries, so the pair is stored as
            // two keys rather than one combined value.
            var horizontalFitInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).HorizontalFit,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).HorizontalFit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HorizontalFit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("HorizontalFit", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // A setter runs only after its value has parsed. A parse failure on a later key throws
            // after earlier setters have already run, so a legend object being filled can be left
            // partly assigned.
            properties[19] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, horizontalFitInfo);
            // The lambdas cast to the legend type, so these accessors work on any object of that
            // type or of a subclass of it.
            var verticalFitInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).VerticalFit,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).VerticalFit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VerticalFit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("VerticalFit", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // Setting VerticalFit does nothing to HorizontalFit here; any dependency between the
            // two lives in the legend type's own setters.
            properties[20] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, verticalFitInfo);
            // Alignment uses the WPF HorizontalAlignment enum, so the legend's serialized form
            // depends on the WPF assemblies as well as on the project's own types.
            var alignmentInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.HorizontalAlignment>
            {
                // By default Alignment is written as the WPF enum's underlying number. A
                // string-enum converter in the options would write the member name instead, for
                // example Center.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Alignment,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Alignment = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Alignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Alignment", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.HorizontalAlignment), types: [], modifiers: null),
            };
            // As with the other enum slots, an undefined number in the JSON is not screened here;
            // whatever the converter yields reaches the Alignment setter.
            properties[21] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.HorizontalAlignment>(options, alignmentInfo);
            // IsReversed is a bool, so a JSON null for it fails to read, because bool is a value
            // type, and the setter is not called.
            var isReversedInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).IsReversed,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).IsReversed = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsReversed",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("IsReversed", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // The JSON key is matched against the name derived from IsReversed through the naming
            // policy. A key written under a different policy than the one used on read does not
            // match and is skipped.
            properties[22] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, isReversedInfo);
            // Distance is a double with no extra handling. A value such as 12.5 round-trips as
            // 12.5, because the writer emits the shortest text that parses back to the same
            // double.
            var distanceInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Distance,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).Distance = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Distance",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("Distance", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // Distance, like the other offsets, has no bounds in this method; 0 and negative
            // values are stored as they arrive.
            properties[23] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, distanceInfo);
            // SampleSize is the only int in the method. The reader requires a JSON integer that
            // fits in 32 bits: 7 reads as 7, while 7.5 or 2147483648 throws a JsonException
            // instead of being rounded or wrapped.
            var sampleSizeInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).SampleSize,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).SampleSize = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SampleSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("SampleSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: [], modifiers: null),
            };
            // A negative SampleSize such as -3 is accepted by the reader and passed to the setter,
            // because nothing here limits its range.
            properties[24] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, sampleSizeInfo);
            // SampleWidth is a double while SampleSize is an int, so a fractional width is kept
            // but a fractional size is rejected.
            var sampleWidthInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).SampleWidth,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).SampleWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SampleWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("SampleWidth", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // With no JsonPropertyName override, the key for this slot follows the naming policy
            // like every other slot; renaming the C# property renames the JSON key as well.
            properties[25] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, sampleWidthInfo);
            // HideForecast is the last entry whose DeclaringType is the legend type itself; from
            // slot 27 on, entries belong to FontPropertiesBase.
            var hideForecastInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).HideForecast,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties)obj).HideForecast = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HideForecast",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetProperty("HideForecast", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: [], modifiers: null),
            };
            // The next seven slots, 27 to 33, switch both DeclaringType and the casts in their
            // lambdas to FontPropertiesBase.
            properties[26] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, hideForecastInfo);
            // FontStyle is a WPF struct, not an enum, so the enum converter does not apply. Its
            // JSON shape depends entirely on the converter the options supply for FontStyle.
            var fontStyleInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.FontStyle>
            {
                // The lambdas cast to FontPropertiesBase. That works for a legend object only
                // while the legend type derives from FontPropertiesBase; otherwise the cast throws
                // InvalidCastException during serialization.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStyle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontStyle", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.FontStyle), types: [], modifiers: null),
            };
            // The reflection lookup targets FontPropertiesBase, so attributes are read from the
            // base declaration of FontStyle.
            properties[27] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStyle>(options, fontStyleInfo);
            // FontWeight, like FontStyle and FontStretch, is a WPF struct that relies on a
            // converter from the options for its JSON form.
            var fontWeightInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.FontWeight>
            {
                // FontWeight is a struct, so a value read from JSON reaches the base-class setter
                // as one complete value; its fields are never updated one by one.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontWeight,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontWeight = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontWeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontWeight", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.FontWeight), types: [], modifiers: null),
            };
            // The FontWeight getter returns a copy, so changes the serializer could make to that
            // value never reach the object except through the setter.
            properties[28] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontWeight>(options, fontWeightInfo);
            // FontStretch is the third WPF font struct, handled the same way through the options'
            // converter and the base-class accessors.
            var fontStretchInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.FontStretch>
            {
                // The setter assigns through the FontPropertiesBase cast, so any logic in the
                // base-class FontStretch setter runs during deserialization.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStretch,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStretch = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontStretch",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontStretch", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.FontStretch), types: [], modifiers: null),
            };
            // Slot 29 keeps the default nullability, which does not matter here because
            // FontStretch is a value type.
            properties[29] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStretch>(options, fontStretchInfo);
            // FontFamily is a WPF class and the only reference type among the font entries. Unlike
            // Background, its slot keeps the default nullability, so a null FontFamily is written
            // as JSON null unless the options skip nulls, and a JSON null is assigned to it on
            // read.
            var fontFamilyInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.FontFamily>
            {
                // The lookup asks for returnType FontFamily, which picks the base-class property
                // with exactly that type even if another member of the same name exists in the
                // hierarchy with a different type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontFamily,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontFamily = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontFamily",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontFamily", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.Media.FontFamily), types: [], modifiers: null),
            };
            // Any change to whether FontFamily may be null would be made on properties[30] after
            // this line, the same way slot 7 is changed for Background.
            properties[30] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.FontFamily>(options, fontFamilyInfo);
            // FontSize is stored as a bare double, and SelectedFontUnit is a separate key. On
            // read, setters run in the order keys appear in the JSON, not the order of these
            // slots, so a setter that consults the other property sees whichever value was
            // assigned last.
            var fontSizeInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontSize,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontSize = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: [], modifiers: null),
            };
            // FontSize uses the same options-driven number handling as the other doubles, so "12"
            // in quotes fails unless reading numbers from strings is allowed.
            properties[31] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, fontSizeInfo);
            // SelectedFontUnit is an enum from the analyses namespace and is written as a number
            // by default, like the other enums here.
            var selectedFontUnitInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>
            {
                // DeclaringType and the casts name FontPropertiesBase, matching the other font
                // entries, so the unit is read and written on the base part of the legend object.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).SelectedFontUnit,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).SelectedFontUnit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SelectedFontUnit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("SelectedFontUnit", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontUnit), types: [], modifiers: null),
            };
            // Under default numeric handling, the stored number for the unit stays meaningful only
            // as long as FontUnit's underlying values do not change.
            properties[32] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(options, selectedFontUnitInfo);
            // TextColor is the last entry and another Color. Like BorderColor, it has accessors
            // and is serialized.
            var textColorInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color>
            {
                // Like all font entries, TextColor is reached through the FontPropertiesBase cast,
                // so its getter and setter are the base-class members.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).TextColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).TextColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("TextColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.Media.Color), types: [], modifiers: null),
            };
            // Slot 33 is the final index and must stay equal to the array length minus one: 33 for
            // a length of 34.
            properties[33] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, textColorInfo);
            // The returned array has all 34 slots set. Two of them are always ignored, so 32
            // properties are actually written and read.
            return properties;
        }
    }
}
