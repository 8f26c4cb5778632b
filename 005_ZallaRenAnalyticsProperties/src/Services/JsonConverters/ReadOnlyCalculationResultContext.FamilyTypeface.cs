/*
 * Supplies System.Text.Json source-generation property metadata for the WPF FamilyTypeface type,
 * so the context can write and read its twelve public properties through static delegates instead
 * of reflection. FamilyTypefacePropInit builds one JsonPropertyInfoValues description per property
 * and hands it, with the caller's options, to JsonMetadataServices.CreatePropertyInfo. It places
 * each result in a fixed array whose index order is the order the properties take in JSON. Ten
 * properties have setters and round-trip, while AdjustedFaceNames and DeviceFontCharacterMetrics
 * have only getters. Unlike the DocumentVariable metadata, no nullability flags are adjusted after
 * creation, so every entry keeps the library defaults.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System.Collections.Generic; /* IEnumerable, List, Dictionary */
    using System.Reflection; /* BindingFlags */
    using System.Text.Json; /* JsonSerializerOptions */
    using System.Text.Json.Serialization; /* JsonSerializerContext, JsonSerializable, JsonSourceGenerationOptions */
    using System.Text.Json.Serialization.Metadata; /* IJsonTypeInfoResolver, JsonPropertyInfoValues, JsonMetadataServices, JsonPropertyInfo */
    using System.Windows; /* FontStyle, FontWeight, FontStretch */
    using System.Windows.Markup; /* XmlLanguage */
    using System.Windows.Media; /* CharacterMetricsDictionary */
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Each call builds new infos tied to the options passed in. Nothing is cached here, so
        /// every options instance gets its own set.
        /// </summary>
        private static JsonPropertyInfo[] FamilyTypefacePropInit(JsonSerializerOptions options)
        {
            // Twelve slots, indexes 0 to 11: Style, Weight and Stretch at 0 to 2;
            // UnderlinePosition, UnderlineThickness, StrikethroughPosition,
            // StrikethroughThickness, CapsHeight and XHeight at 3 to 8; AdjustedFaceNames at 9;
            // DeviceFontName at 10; DeviceFontCharacterMetrics at 11. A new property needs a
            // larger array and a new index, since an unassigned slot stays null.
            var properties = new JsonPropertyInfo[12];

            // Style, Weight and Stretch are WPF structs, so their setters assign directly with no
            // null-forgiving operator and null never applies to them. With Converter null, their
            // JSON shape comes from whatever converter the options resolve for each struct type.
            var info0 = new JsonPropertyInfoValues<global::System.Windows.FontStyle>
            {
                // IsProperty true, IsPublic true and IsVirtual false describe a plain public
                // non-virtual property. IgnoreCondition and NumberHandling left at default hand
                // both decisions to the options. JsonPropertyName null builds the key from
                // PropertyName through any naming policy, so Style becomes style under camel case.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).Style,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).Style = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Style",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "Style",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Windows.FontStyle),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            // CreatePropertyInfo infers its type argument as FontStyle from info0, where the
            // DocumentVariable metadata spells the type argument out explicitly.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<global::System.Windows.FontWeight>
            {
                // The getter and setter cast obj to FamilyTypeface, which throws
                // InvalidCastException for any other object, so this info only fits FamilyTypeface
                // metadata. The attribute factory runs lazily; its GetProperty call also searches
                // non-public members, returns null if the name or FontWeight return type stops
                // matching, and only matters when attributes are requested.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).Weight,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).Weight = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Weight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "Weight",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Windows.FontWeight),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            // Weight fills slot 1, directly after Style, so in written JSON it follows Style.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<global::System.Windows.FontStretch>
            {
                // Stretch is the last of the three struct-valued properties and, like them, is
                // both written and restored from JSON.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).Stretch,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).Stretch = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Stretch",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "Stretch",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Windows.FontStretch),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            // No IsGetNullable or IsSetNullable assignment follows here or for any later slot, so
            // these entries keep whatever nullability the library infers.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // The six double metrics in slots 3 to 8 share this shape. With NumberHandling
            // default, the options govern them. A non-finite value, for example double.NaN in
            // UnderlinePosition, makes writing fail unless the options allow named floating-point
            // literals, and a number quoted as a string is rejected on read unless the options
            // allow reading numbers from strings.
            var info3 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).UnderlinePosition,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).UnderlinePosition = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UnderlinePosition",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "UnderlinePosition",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            // Slot 3 holds UnderlinePosition; its setter takes the double as read, with no range
            // check in this metadata.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // UnderlineThickness pairs with UnderlinePosition and is likewise restored exactly as
            // the JSON number gives it.
            var info4 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).UnderlineThickness,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).UnderlineThickness = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UnderlineThickness",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "UnderlineThickness",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            // StrikethroughPosition starts the strikethrough pair at slot 5, mirroring the
            // underline pair at slots 3 and 4.
            var info5 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).StrikethroughPosition,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).StrikethroughPosition = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StrikethroughPosition",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "StrikethroughPosition",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).StrikethroughThickness,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).StrikethroughThickness = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StrikethroughThickness",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "StrikethroughThickness",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            // StrikethroughThickness takes slot 6, leaving 7 and 8 for CapsHeight and XHeight.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).CapsHeight,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).CapsHeight = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CapsHeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "CapsHeight",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // XHeight is the last double at slot 8; everything after it is a dictionary or a
            // string.
            var info8 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).XHeight,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).XHeight = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "XHeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "XHeight",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            // AdjustedFaceNames is typed as IDictionary keyed by XmlLanguage, so the interface
            // type drives how it is written. With Setter null, reading JSON cannot assign a new
            // dictionary to it, and on writing, whatever the object's getter exposes is emitted.
            var info9 = new JsonPropertyInfoValues<global::System.Collections.Generic.IDictionary<global::System.Windows.Markup.XmlLanguage, string>>
            {
                // The getter returns the object's own dictionary. No converter or ignore rule is
                // set, so the options alone decide how its XmlLanguage keys are handled.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).AdjustedFaceNames,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AdjustedFaceNames",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "AdjustedFaceNames",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Collections.Generic.IDictionary<global::System.Windows.Markup.XmlLanguage, string>),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            // Slot 9 holds the first of the two output-only members; slot 11 holds the other.
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            // DeviceFontName is a string with a setter. Unlike the DocumentVariable strings, it
            // has no non-nullable marking and no null-forgiving operator in the setter, so no
            // nullability check is applied to it in either direction.
            var info10 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).DeviceFontName,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).DeviceFontName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DeviceFontName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "DeviceFontName",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(string),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);

            // DeviceFontCharacterMetrics is read-only like AdjustedFaceNames. The getter hands
            // back the object's CharacterMetricsDictionary, and JSON cannot replace it because
            // Setter is null.
            var info11 = new JsonPropertyInfoValues<global::System.Windows.Media.CharacterMetricsDictionary>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).DeviceFontCharacterMetrics,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DeviceFontCharacterMetrics",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "DeviceFontCharacterMetrics",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Windows.Media.CharacterMetricsDictionary),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            // The last slot is index 11, which is the array length minus one, so every entry is
            // assigned before returning.
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            // The fully populated array goes back to the caller unchanged; its index order is the
            // property order this metadata supplies.
            return properties;
        }
    }
}
