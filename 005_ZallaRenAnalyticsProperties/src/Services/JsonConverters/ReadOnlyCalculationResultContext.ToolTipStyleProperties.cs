/*
 * Describes to System.Text.Json, without runtime reflection over members, how to read and write
 * the eleven public properties of ToolTipStyleProperties as part of the
 * ReadOnlyCalculationResultContext serializer context. The one method fills a fixed array of
 * property metadata. Each entry pairs a typed JsonPropertyInfoValues record (getter, optional
 * setter, CLR name, declaring type) with a JsonPropertyInfo built from it against the caller's
 * options. The serializer reads that array when it handles the type. Four object-typed members
 * have no setter and are marked non-nullable; the seven value-typed members can be both read and
 * written.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns the property list for ToolTipStyleProperties, built against the given options so
        /// that converters, naming policy and number handling resolve from those options. Each call
        /// builds new JsonPropertyInfo objects and the method keeps no state between calls. The
        /// entries sit in a fixed order, and System.Text.Json writes properties in the order of
        /// this array.
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ToolTipStylePropertiesPropInit(System.Text.Json.JsonSerializerOptions options)
        {
            // The length must equal the number of entries filled below: eleven slots, indexes 0 to
            // 10. A member added without growing the array would throw IndexOutOfRangeException at
            // properties[11]. A slot left unfilled would stay null in the returned list.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[11];
            // PointInTime has a getter but no setter. It is written out on serialization, but
            // deserialization has no way to assign a new object to it. Converter null means the
            // converter comes from the options for the property's type. JsonPropertyName null
            // means the JSON name comes from PropertyName, adjusted by any naming policy in the
            // options.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipPointInTimeTextProperties> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).PointInTime,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "PointInTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("PointInTime", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipPointInTimeTextProperties), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CreatePropertyInfo binds the raw values to the options and the static property type,
            // which is how the matching converter is later found. The getter lambda casts its
            // argument to ToolTipStyleProperties, so it works only on instances of that type; any
            // other object throws InvalidCastException.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipPointInTimeTextProperties>(options, info0);
            // Marks the getter as returning a non-nullable reference. This is set only on the four
            // reference-typed members here; the value-typed ones cannot be null. When the options
            // enforce nullable annotations, a null read from this property is treated as a
            // serialization error instead of being written as null.
            properties[0].IsGetNullable = false;
            // Value is handled like PointInTime. It is a get-only reference property, so its
            // content is written out, but no setter exists to replace it during deserialization.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipValueTextProperties> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).Value,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipValueTextProperties), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipValueTextProperties>(options, info1);
            // Same non-nullable marking as slot 0, for the same reason: the property type is a
            // reference type with a getter only.
            properties[1].IsGetNullable = false;
            // ValueHorizontalAlignment is the first entry with a setter, so it round-trips. With
            // no converter on the entry, an enum is written as its underlying number unless the
            // options supply a string enum converter. Either way, the JSON form depends on how the
            // options were configured.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.HorizontalAlignment> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).ValueHorizontalAlignment,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).ValueHorizontalAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ValueHorizontalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("ValueHorizontalAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.HorizontalAlignment), global::System.Array.Empty<global::System.Type>(), null),
            };
            // No IsGetNullable line follows. HorizontalAlignment is a value type, so a null return
            // is impossible and the flag has nothing to guard.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.HorizontalAlignment>(options, info2);
            // Title is the third get-only reference member. Together with PointInTime, Value and
            // Description, it forms the four entries whose Setter is null.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipTextProperties> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).Title,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Title",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("Title", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipTextProperties), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipTextProperties>(options, info3);
            // Repeats the non-nullable marking for Title, matching slots 0 and 1.
            properties[3].IsGetNullable = false;
            // Description follows the same read-only pattern as Title: written on output, never
            // replaced on input.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).Description,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties>(options, info4);
            // This is the last IsGetNullable assignment. Slots 0, 1, 3 and 4 carry it, and every
            // later slot holds a value type.
            properties[4].IsGetNullable = false;
            // Margin is a read-write double. NumberHandling default leaves number rules to the
            // options, so a value such as 4.5 is written as the JSON number 4.5. A quoted "4.5" is
            // accepted on input only if the options allow numbers read from strings.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).Margin,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).Margin = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Margin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("Margin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            // A double's converter comes from the options like any other. As with every entry, the
            // property's position in the array (slot 5) fixes where it appears in the written JSON
            // object.
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info5);
            // DescriptionAndValueMargin is a second read-write double, configured exactly like
            // Margin apart from its getter, setter and name.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double> info6 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).DescriptionAndValueMargin,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).DescriptionAndValueMargin = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DescriptionAndValueMargin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("DescriptionAndValueMargin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info6);
            // BackgroundColor is a WPF Color struct with a getter and setter. Since Converter is
            // null, its JSON shape depends on whatever the options resolve for that type. Changing
            // the options' converters changes the stored form of both color entries.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color> info7 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).BackgroundColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).BackgroundColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BackgroundColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("BackgroundColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Slot 7 holds BackgroundColor. BorderColor, built next, shares its type and therefore
            // resolves to the same converter.
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info7);
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color> info8 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).BorderColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).BorderColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BorderColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("BorderColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Slot 8 holds BorderColor.
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info8);
            // BorderRounding is a bool, written as JSON true or false and read back through its
            // setter.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info9 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).BorderRounding,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).BorderRounding = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BorderRounding",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("BorderRounding", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info9);
            // BorderWidth closes the list and is read-write like the other doubles.
            // IgnoreCondition default leaves skipping decisions to the options'
            // DefaultIgnoreCondition; nothing here excludes a property on its own.
            System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double> info10 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).BorderWidth,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties)obj).BorderWidth = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BorderWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties).GetProperty("BorderWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Fills the last slot, index 10, which is why the array was sized 11. Any new member
            // needs both a larger array and a new index here.
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info10);
            // The caller receives the whole list. No slot is left null, because indexes 0 through
            // 10 are each assigned exactly once above.
            return properties;
        }
    }
}
