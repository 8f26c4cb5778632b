/*
 * Describes to System.Text.Json how to read and write a time-chart TemplateOrnamentProperties
 * object. It does this with a table of typed getter and setter delegates instead of reflection
 * over its members. One static method builds seventeen property descriptors against the caller's
 * JsonSerializerOptions. Ten of them cover members declared on TemplateOrnamentProperties, and
 * seven cover font members declared on FontPropertiesBase. One entry, BackgroundColor, is
 * permanently excluded and has no accessors. The descriptors share no state beyond the options
 * passed in, so each call builds a fresh, independent array.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Fills a seventeen-slot array, one JsonPropertyInfo per member, and returns it. Each slot
        /// is built the same way: a JsonPropertyInfoValues record supplies the declaring type, the
        /// CLR name and the access delegates, then JsonMetadataServices.CreatePropertyInfo binds
        /// that record to the given options. Everything that depends on the options is resolved
        /// through the options argument, so the same member can come out differently under
        /// different options. Examples are the naming policy, the converters and the default number
        /// handling.
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TemplateOrnamentPropertiesPropInit(System.Text.Json.JsonSerializerOptions options)
        {
            // Exactly seventeen entries, indexes 0 through 16, and each index is assigned once
            // below. Adding or removing a member means changing this size and the index sequence
            // together, or a slot is left null or the write runs past the end. When the array is
            // used as an object's property list, its order is the order properties are written in.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[17];
            
            // Slot 0, Background, a GradientColor, read and written through casting lambdas on
            // TemplateOrnamentProperties. Converter = null means the converter for GradientColor
            // is looked up through the options and context rather than fixed here. NumberHandling
            // = null leaves number handling to the options. JsonPropertyName = null makes the JSON
            // name come from PropertyName, after any naming policy in the options is applied. The
            // same pattern repeats in every later slot.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.GradientColor> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).Background,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).Background = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Background",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("Background", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds info0 to options. The getter casts the incoming object to
            // TemplateOrnamentProperties, so any other runtime type here throws
            // InvalidCastException.
            properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, info0);
            // Marks Background as non-nullable for both reading and writing. These two flags only
            // change behaviour when the options ask the serializer to respect nullable
            // annotations. In that case a null Background while writing, or a JSON null while
            // reading, raises an error instead of passing through. Only slot 0 carries these
            // flags. The later slots are either value types or leave the library's default
            // nullability handling in place.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Slot 1, BackgroundColor, a Color with no getter and no setter, and IgnoreCondition
            // set to Always. The serializer therefore never writes it and never assigns it on
            // read. A "BackgroundColor" key in incoming JSON is skipped. The entry still holds
            // slot 1, so the indexes after it stay in step with the array size.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BackgroundColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("BackgroundColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
            };
            // No nullable flags are set here, because the property is never read or written.
            properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info1);

            // Slot 2, BorderColor, a Color struct read and written through
            // TemplateOrnamentProperties. Its converter comes from the options. Because Color is a
            // value type, a JSON null for it cannot be stored unless a converter for Color handles
            // that.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).BorderColor,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).BorderColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("BorderColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds BorderColor to options. BackgroundColor and TextColor share the Color type,
            // and all three resolve the same converter from these options.
            properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info2);

            // Slot 3, BorderWidth, a double. With NumberHandling left null, the options decide
            // whether quoted numbers such as "1.5" or named values such as "NaN" are accepted or
            // written.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).BorderWidth,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).BorderWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("BorderWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds BorderWidth. Margin and FontSize use the same double handling, so a
            // number-handling change in the options affects all three together.
            properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info3);

            // Slot 4, BorderRounding, a bool. It is read and written as a JSON true or false
            // through the standard bool converter unless the options supply another.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).BorderRounding,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).BorderRounding = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderRounding",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("BorderRounding", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds BorderRounding to options.
            properties[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);

            // Slot 5, Margin, a single double rather than a four-sided value. It is written as one
            // JSON number.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).Margin,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).Margin = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Margin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("Margin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds Margin to options.
            properties[5] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info5);

            // Slot 6, HorizontalAlignment, typed as ContentAlignment. With no converter given, the
            // enum is written as its numeric value unless the options register a string enum
            // converter or ContentAlignment carries its own converter attribute.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment> info6 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).HorizontalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).HorizontalAlignment = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HorizontalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("HorizontalAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds HorizontalAlignment. Slot 7 reuses the same ContentAlignment type, so both
            // alignments always use the same enum format.
            properties[6] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment>(options, info6);

            // Slot 7, VerticalAlignment. It is declared on TemplateOrnamentProperties, like slots
            // 0 through 9.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment> info7 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).VerticalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).VerticalAlignment = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VerticalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("VerticalAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds VerticalAlignment to options.
            properties[7] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment>(options, info7);

            // Slot 8, ArrowStyle, whose type comes from ZallaRen.Common.Enums and is shared
            // outside this namespace. The enum format follows the options, as for the alignment
            // slots.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.Common.Enums.ArrowStyle> info8 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).ArrowStyle,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).ArrowStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArrowStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("ArrowStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.Common.Enums.ArrowStyle), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds ArrowStyle to options.
            properties[8] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.Common.Enums.ArrowStyle>(options, info8);

            // Slot 9, ArrowHeadSize, an int. A JSON number with a fractional part, or one outside
            // the Int32 range, fails to read unless the options' number handling allows otherwise.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int> info9 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).ArrowHeadSize,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)obj).ArrowHeadSize = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArrowHeadSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetProperty("ArrowHeadSize", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds ArrowHeadSize. This is the last member declared on TemplateOrnamentProperties
            // itself.
            properties[9] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info9);

            // Slots 10 through 16 have FontPropertiesBase as their declaring type. Their getters
            // and setters cast the object to FontPropertiesBase, so these slots only work for
            // instances assignable to that type. FontStyle here is the WPF struct, and its
            // converter is taken from the options.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.FontStyle> info10 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStyle,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.FontStyle), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds FontStyle to options.
            properties[10] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStyle>(options, info10);

            // Slot 11, FontWeight, another WPF struct. Its converter is resolved through the
            // options.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.FontWeight> info11 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontWeight,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontWeight = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontWeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontWeight", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.FontWeight), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds FontWeight to options.
            properties[11] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontWeight>(options, info11);

            // Slot 12, FontStretch, a WPF struct handled the same way as FontStyle and FontWeight.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.FontStretch> info12 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStretch,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStretch = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontStretch",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontStretch", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.FontStretch), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds FontStretch to options.
            properties[12] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStretch>(options, info12);

            // Slot 13, FontFamily, the only reference type among the font members. Unlike slot 0,
            // it sets no nullable flags, so a null FontFamily gets the library's default
            // nullability handling.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.FontFamily> info13 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontFamily,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontFamily = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontFamily",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontFamily", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.FontFamily), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds FontFamily to options.
            properties[13] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.FontFamily>(options, info13);

            // Slot 14, FontSize, a double. It is stored as a plain number, and its unit is carried
            // separately by SelectedFontUnit in slot 15.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double> info14 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontSize,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontSize = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontSize", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds FontSize to options.
            properties[14] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info14);

            // Slot 15, SelectedFontUnit, a FontUnit value. On read, the serializer assigns
            // properties in the order they appear in the incoming JSON, not in slot order. Code
            // that interprets FontSize through this unit must not rely on one being set before the
            // other.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.FontUnit> info15 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).SelectedFontUnit,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).SelectedFontUnit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SelectedFontUnit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("SelectedFontUnit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.FontUnit), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds SelectedFontUnit to options.
            properties[15] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<ZallaRen.AnalyticsProperties.Analyses.FontUnit>(options, info15);

            // Slot 16, TextColor, the third Color member. It fills the final index, so all
            // seventeen slots are set when the method returns.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color> info16 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).TextColor,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).TextColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("TextColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binds TextColor to options.
            properties[16] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info16);

            // Returns the filled array to the caller. The entries are newly created on each call
            // and are not cached here.
            return properties;
        }
    }
}
