/*
 * Builds the JSON property contract for the bar chart template settings type as a fixed array of
 * twenty System.Text.Json property descriptors. The method fills each slot the same way: it
 * describes one property with a JsonPropertyInfoValues record, turns that into a JsonPropertyInfo
 * through JsonMetadataServices.CreatePropertyInfo using the caller's options, and for most
 * reference-typed members marks the value as non-nullable. Slot 0 is declared on the template type
 * itself, slots 1 to 17 on ChartPropertiesBase, and slots 18 and 19 on VariableProperties. The
 * serializer reads and writes each member only through the static getter and setter lambdas stored
 * here.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Takes the options the contract is being built for and returns a new array, so each call
    /// produces independent descriptors. Every descriptor is created with these same options, which
    /// supply the naming policy, converters and default handling whenever a record leaves those
    /// values null. The array's order is the order in which the contract lists the properties.
    /// </summary>
    private static JsonPropertyInfo[] BarChartTemplatePropertiesPropInit(JsonSerializerOptions options)
    {
        // The length of 20 must equal the number of descriptors stored below. Adding a property
        // without raising it would throw IndexOutOfRangeException. Removing one without lowering
        // it would leave a null slot in the returned array.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[20];

        // GraphArea is the only entry declared on the bar chart template type itself, so its
        // getter and setter cast straight to that type. No nullability flags follow its creation,
        // so it keeps the default nullable setting, unlike the other class-typed entries below.
        JsonPropertyInfoValues<Analyses.BarChart.GraphAreaProperties> info0 = new JsonPropertyInfoValues<Analyses.BarChart.GraphAreaProperties>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartTemplateProperties),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartTemplateProperties)obj).GraphArea,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartTemplateProperties)obj).GraphArea = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "GraphArea",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartTemplateProperties).GetProperty("GraphArea", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // Converter is null, so CreatePropertyInfo leaves converter choice to the options, which
        // resolve one for GraphAreaProperties. JsonPropertyName is null, so the JSON key comes
        // from PropertyName after the options' naming policy is applied. With no policy the key is
        // GraphArea.
        properties[0] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties>(options, info0);

        // This entry is declared on ChartPropertiesBase, so the getter casts the object instance
        // to that base type. The cast only succeeds if the serialized instance converts to
        // ChartPropertiesBase; otherwise each access throws InvalidCastException. The same holds
        // for every entry through slot 17.
        JsonPropertyInfoValues<bool> info1 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).UseCustomDefaultFontFamily,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).UseCustomDefaultFontFamily = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "UseCustomDefaultFontFamily",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("UseCustomDefaultFontFamily", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };
        // A bool is a value type and can never be null, so this slot and the other flag slots at
        // 3, 5 and 6 need no IsGetNullable or IsSetNullable changes.
        properties[1] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);

        // DefaultFontFamily holds a System.Windows.Media.FontFamily. Converter is null, so
        // serializing this slot depends on the options or this context supplying metadata for that
        // type.
        JsonPropertyInfoValues<global::System.Windows.Media.FontFamily> info2 = new JsonPropertyInfoValues<global::System.Windows.Media.FontFamily>
        {
            // IsProperty, IsPublic and HasJsonInclude together tell the serializer that this is a
            // public property reached without a JsonInclude attribute. Unlike the class-typed
            // slots from 4 onward, the FontFamily slot is left with its default nullability.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).DefaultFontFamily,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).DefaultFontFamily = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "DefaultFontFamily",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("DefaultFontFamily", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.FontFamily), global::System.Array.Empty<global::System.Type>(), null),
        };
        // Because no nullability flags follow, a null DefaultFontFamily is written and read as
        // JSON null even when the options check nullable annotations.
        properties[2] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.FontFamily>(options, info2);

        // UseCustomLocaleName sits just before LocaleName in the array, so the flag and the value
        // it pairs with by name are listed next to each other in the contract.
        JsonPropertyInfoValues<bool> info3 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).UseCustomLocaleName,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).UseCustomLocaleName = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "UseCustomLocaleName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("UseCustomLocaleName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };
        // Converter and NumberHandling are both null, so the options' defaults for bool apply
        // here.
        properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

        // LocaleName is a string property. The setter's value! only silences the compiler's
        // nullable warning and performs no runtime check, so any null guard comes from the flags
        // set after creation.
        JsonPropertyInfoValues<string> info4 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).LocaleName,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).LocaleName = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "LocaleName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("LocaleName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The created descriptor is adjusted in place through the array slot, and these
        // adjustments must happen before the contract is used for the first time.
        properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
        // IsGetNullable false declares that the getter never returns null. When the options
        // respect nullable annotations, writing an instance whose LocaleName is null throws a
        // JsonException instead of emitting null.
        properties[4].IsGetNullable = false;
        // IsSetNullable false declares that the setter does not accept null. Under the same
        // option, reading "LocaleName": null throws rather than assigning null. With the option
        // off, both flags have no effect.
        properties[4].IsSetNullable = false;

        // UseCustomUseThousandSeparator is stored as its own property with its own JSON key,
        // separate from UseThousandSeparator in the next slot. The serializer treats the two
        // independently.
        JsonPropertyInfoValues<bool> info5 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).UseCustomUseThousandSeparator,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).UseCustomUseThousandSeparator = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "UseCustomUseThousandSeparator",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("UseCustomUseThousandSeparator", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };
        // Its IgnoreCondition is null, so whether a false value is skipped on write follows the
        // options' DefaultIgnoreCondition. For example, WhenWritingDefault would omit false.
        properties[5] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info5);

        // UseThousandSeparator follows the same pattern as the slot before it. Renaming the
        // property requires changing the getter, setter, PropertyName and the name string inside
        // AttributeProviderFactory together.
        JsonPropertyInfoValues<bool> info6 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).UseThousandSeparator,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).UseThousandSeparator = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "UseThousandSeparator",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("UseThousandSeparator", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The descriptor is created through the bool overload of CreatePropertyInfo, so the
        // generic argument must match the property's declared type used in the getter and setter
        // lambdas.
        properties[6] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info6);

        // FrequencyName is typed LocalizedFrequencyNameProperties, a nested object that is
        // serialized through that type's own contract, resolved from the options.
        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.LocalizedFrequencyNameProperties> info7 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.LocalizedFrequencyNameProperties>
        {
            // The AttributeProviderFactory below looks up FrequencyName by name and by return
            // type, with an empty parameter list, so indexers never match. If the name or type
            // drift from the real property, GetProperty returns null and no attributes are found.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).FrequencyName,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).FrequencyName = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "FrequencyName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("FrequencyName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.LocalizedFrequencyNameProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // From this slot through 16, every entry holds a class-typed nested object and is
        // immediately marked non-nullable on both get and set.
        properties[7] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.LocalizedFrequencyNameProperties>(options, info7);
        // Marking get as non-nullable means a null FrequencyName on write fails when the options
        // respect nullable annotations.
        properties[7].IsGetNullable = false;
        // Marking set as non-nullable means an explicit JSON null for FrequencyName fails on read
        // under that option. A missing key is not a null value, so it does not hit this check.
        properties[7].IsSetNullable = false;

        // MagnitudeName uses the MagnitudeNameProperties contract for its nested object, and its
        // JSON key defaults to MagnitudeName under the options' naming policy.
        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.MagnitudeNameProperties> info8 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.MagnitudeNameProperties>
        {
            // IsVirtual false describes the property as non-virtual. The serializer uses this,
            // together with DeclaringType, when it sorts out same-named members across a type
            // hierarchy.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).MagnitudeName,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).MagnitudeName = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "MagnitudeName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("MagnitudeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.MagnitudeNameProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // Converter is null here, so a converter registered in the options for
        // MagnitudeNameProperties would take over this slot's reading and writing.
        properties[8] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.MagnitudeNameProperties>(options, info8);
        // Same non-null getter rule as the other nested-object slots: writing a null MagnitudeName
        // throws only when nullable annotations are enforced.
        properties[8].IsGetNullable = false;
        // Same non-null setter rule: reading JSON null into MagnitudeName throws only when
        // nullable annotations are enforced.
        properties[8].IsSetNullable = false;

        // Border holds a BorderProperties object. Its descriptor follows the same nested-object
        // pattern as FrequencyName and MagnitudeName.
        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.BorderProperties> info9 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.BorderProperties>
        {
            // DeclaringType is ChartPropertiesBase rather than the bar chart template type. The
            // attribute lookup below therefore runs against the base type where Border is
            // declared.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).Border,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).Border = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Border",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("Border", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.BorderProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The BorderProperties generic argument ties the descriptor to that type's metadata when
        // the options resolve it.
        properties[9] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.BorderProperties>(options, info9);
        // Border is non-nullable on get, like the slots around it.
        properties[9].IsGetNullable = false;
        // Border is non-nullable on set, like the slots around it.
        properties[9].IsSetNullable = false;

        // MainTitle holds a MainTitleProperties object, which is a different type from the
        // SubtitleProperties used by the four subtitle slots that follow.
        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.MainTitleProperties> info10 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.MainTitleProperties>
        {
            // This is the same public, non-virtual, non-included property shape as every other
            // slot. Only the type, getter, setter and name strings vary from entry to entry.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).MainTitle,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).MainTitle = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "MainTitle",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("MainTitle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.MainTitleProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The descriptor uses the MainTitleProperties contract from the options.
        properties[10] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.MainTitleProperties>(options, info10);
        // MainTitle is non-nullable on get when annotations are enforced.
        properties[10].IsGetNullable = false;
        // MainTitle is non-nullable on set when annotations are enforced.
        properties[10].IsSetNullable = false;

        // Slots 11 to 14 all share the SubtitleProperties type but bind to four different
        // properties: SubtitleTop, SubtitleLeft, SubtitleRight and SubtitleBottom. Each slot has
        // its own getter, setter and JSON key, while the type metadata is resolved once per type
        // by the options.
        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties> info11 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties>
        {
            // For SubtitleTop, the getter and setter read and assign the property on the
            // ChartPropertiesBase instance directly.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).SubtitleTop,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).SubtitleTop = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "SubtitleTop",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("SubtitleTop", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The SubtitleTop descriptor is created with the shared SubtitleProperties type argument.
        properties[11] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties>(options, info11);
        // SubtitleTop is non-nullable on get.
        properties[11].IsGetNullable = false;
        // SubtitleTop is non-nullable on set.
        properties[11].IsSetNullable = false;

        // SubtitleLeft follows the same pattern as SubtitleTop. Only the member name differs, and
        // it must match in the getter, setter, PropertyName and reflection lookup.
        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties> info12 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties>
        {
            // SubtitleLeft carries the same fixed descriptor flags as the other
            // ChartPropertiesBase entries.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).SubtitleLeft,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).SubtitleLeft = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "SubtitleLeft",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("SubtitleLeft", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The SubtitleLeft descriptor is stored in slot 12, right after SubtitleTop.
        properties[12] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties>(options, info12);
        // SubtitleLeft is non-nullable on get.
        properties[12].IsGetNullable = false;
        // SubtitleLeft is non-nullable on set.
        properties[12].IsSetNullable = false;

        // SubtitleRight is the third of the four subtitle slots.
        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties> info13 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties>
        {
            // Its getter and setter cast to ChartPropertiesBase and access SubtitleRight.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).SubtitleRight,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).SubtitleRight = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "SubtitleRight",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("SubtitleRight", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The SubtitleRight descriptor is stored in slot 13.
        properties[13] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties>(options, info13);
        // SubtitleRight is non-nullable on get.
        properties[13].IsGetNullable = false;
        // SubtitleRight is non-nullable on set.
        properties[13].IsSetNullable = false;

        // SubtitleBottom is the last of the four subtitle slots.
        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties> info14 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties>
        {
            // Its getter and setter cast to ChartPropertiesBase and access SubtitleBottom.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).SubtitleBottom,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).SubtitleBottom = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "SubtitleBottom",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("SubtitleBottom", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The SubtitleBottom descriptor is stored in slot 14.
        properties[14] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties>(options, info14);
        // SubtitleBottom is non-nullable on get.
        properties[14].IsGetNullable = false;
        // SubtitleBottom is non-nullable on set.
        properties[14].IsSetNullable = false;

        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties> info15 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).Copyright,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).Copyright = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Copyright",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("Copyright", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[15] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties>(options, info15);
        properties[15].IsGetNullable = false;
        properties[15].IsSetNullable = false;

        // Legend holds a LegendProperties object. It is the last class-typed slot on
        // ChartPropertiesBase to be marked non-nullable.
        JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties> info16 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties>
        {
            // Legend carries the same fixed descriptor flags as the other ChartPropertiesBase
            // entries.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).Legend,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).Legend = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Legend",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("Legend", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The Legend descriptor uses the LegendProperties contract from the options.
        properties[16] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.LegendProperties>(options, info16);
        // Legend is non-nullable on get.
        properties[16].IsGetNullable = false;
        // Legend is non-nullable on set.
        properties[16].IsSetNullable = false;

        // DataLanguage is the last ChartPropertiesBase slot. Its type comes from the
        // ZallaRen.Common.Translations namespace rather than the analyses namespace.
        JsonPropertyInfoValues<global::ZallaRen.Common.Translations.Language> info17 = new JsonPropertyInfoValues<global::ZallaRen.Common.Translations.Language>
        {
            // No nullability flags follow this entry, so DataLanguage keeps CreatePropertyInfo's
            // default nullability. Its value is handled by whatever converter the options resolve
            // for Language.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).DataLanguage,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase)obj).DataLanguage = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "DataLanguage",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase).GetProperty("DataLanguage", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Translations.Language), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The DataLanguage descriptor is stored in slot 17.
        properties[17] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Translations.Language>(options, info17);

        // Slots 18 and 19 are declared on VariableProperties, so their getters and setters cast
        // the instance to that type instead of ChartPropertiesBase.
        JsonPropertyInfoValues<NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>> info18 = new JsonPropertyInfoValues<NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>>
        {
            // Variables is typed NestedItems<DocumentVariable>, and the generic type must match in
            // the record, in CreatePropertyInfo and in the reflection lookup's return type.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableProperties),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableProperties)obj).Variables,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableProperties)obj).Variables = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Variables",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableProperties).GetProperty("Variables", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>), global::System.Array.Empty<global::System.Type>(), null),
        };
        // The Variables descriptor is created with the NestedItems<DocumentVariable> type
        // argument, which the options use to resolve its metadata.
        properties[18] = JsonMetadataServices.CreatePropertyInfo<NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>>(options, info18);
        // Variables is non-nullable on get, so writing a null collection throws when nullable
        // annotations are enforced.
        properties[18].IsGetNullable = false;
        // Variables is non-nullable on set, so reading JSON null into it throws under the same
        // option.
        properties[18].IsSetNullable = false;

        // VariableLookup is declared as IReadOnlyDictionary<string, DocumentVariable>. On write,
        // it becomes a JSON object keyed by the dictionary's string keys.
        JsonPropertyInfoValues<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>> info19 = new JsonPropertyInfoValues<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>>
        {
            // VariableLookup has a public setter here, so it takes part in reading as well as
            // writing. Any value assigned on read replaces the instance the object held before.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableProperties),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableProperties)obj).VariableLookup,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableProperties)obj).VariableLookup = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "VariableLookup",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableProperties).GetProperty("VariableLookup", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>), global::System.Array.Empty<global::System.Type>(), null),
        };
        // This is the last slot. No nullability flags follow, so VariableLookup is left with its
        // default nullable setting, unlike Variables.
        properties[19] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>>(options, info19);

        // All twenty slots are filled by this point. The caller receives the array without any
        // further checks.
        return properties;
    }
}
