/*
 * Supplies the contract System.Text.Json uses to write and read text settings whose members are
 * declared on TextProperties. ToolTipTextPropertiesPropInit takes the options being resolved and
 * returns one JsonPropertyInfo per member, in a fixed order that becomes the key order on output.
 * A method of this kind is handed to an object metadata factory, the way Create_BooleanVariable
 * hands over BooleanVariablePropInit. Three members have getters but no setters, so they are
 * written but never read back; one member is skipped in both directions; the other six round-trip.
 * The FontProperties property exposes the contract for the type of the nested Font value.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// This is a get-only auto property, so only a constructor of this partial class can assign it.
    /// Its type is FontProperties, the declared type of the Font member listed at index 2 below.
    /// </summary>
    public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties> FontProperties { get; }

    /// <summary>
    /// Every getter and setter below casts the object to TextProperties. The instance passed in
    /// must therefore be a TextProperties or derive from it, or the cast throws
    /// InvalidCastException. Each call builds new JsonPropertyInfo objects and keeps no static
    /// cache, so two calls with the same options return two separate arrays.
    /// </summary>
    private static JsonPropertyInfo[] ToolTipTextPropertiesPropInit(JsonSerializerOptions options)
    {
        // The array has ten slots, indexes 0 to 9, and every one is filled below. Adding or
        // removing a member means changing this count and every later index together.
        var properties = new JsonPropertyInfo[10];

        // TextOutputWithSuffix has a getter but no setter. It is written on output, but a stored
        // key of that name is not assigned on read. JsonPropertyName is null, so the key is the
        // PropertyName text, subject to any naming policy in the options.
        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutputWithSuffix,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextOutputWithSuffix",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextOutputWithSuffix", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };

        // The entry is bound to the options passed in, so it cannot serve a type info built for a
        // different options instance.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
        // Only the get side is flagged, because there is no setter to check. With nullable
        // annotations enforced, a null TextOutputWithSuffix makes serialization throw. Otherwise a
        // null is written as a JSON null.
        properties[0].IsGetNullable = false;

        // ExpressionContext is typed as object, has no accessors and is ignored Always, so it is
        // never written and a matching key in the input is skipped. Its attribute provider returns
        // null, so no reflection lookup runs for it.
        var info1 = new JsonPropertyInfoValues<object>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ExpressionContext",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => null,
        };

        // No nullability flags are set here, since this entry never reads or writes a value.
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info1);

        // Font is a nested object with no setter. It is written through the contract the options
        // resolve for FontProperties. On read, the existing Font object is neither replaced nor
        // assigned from the JSON.
        var info2 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties>
        {
            // The getter lambda calls the property directly, so member access needs no reflection.
            // Reflection appears only inside AttributeProviderFactory, which looks the property up
            // by name and exact type.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Font,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Font",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("Font", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties), global::System.Array.Empty<global::System.Type>(), null),
        };

        // As with index 0, the entry takes its converter from the options, because Converter is
        // null.
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties>(options, info2);
        // With nullable annotations enforced, a null Font makes writing throw, because the get
        // side is marked non-nullable.
        properties[2].IsGetNullable = false;

        // DefaultTextAlignment is a nullable TextAlignment with a getter only. A null value is
        // written as a JSON null. A present value goes through the options' enum handling, which
        // by default writes its number.
        var info3 = new JsonPropertyInfoValues<global::System.Nullable<global::System.Windows.TextAlignment>>
        {
            // This entry also has no setter, so a stored DefaultTextAlignment key never changes
            // the object on read.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).DefaultTextAlignment,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DefaultTextAlignment",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("DefaultTextAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Nullable<global::System.Windows.TextAlignment>), global::System.Array.Empty<global::System.Type>(), null),
        };

        // No nullability flags are set here, because null is a legal value for
        // Nullable<TextAlignment>.
        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Windows.TextAlignment>>(options, info3);

        // TextOutput has both accessors, so it round-trips. It is stored under its own key, apart
        // from TextOutputWithSuffix. Because that member cannot be read back, TextOutput and
        // TextSuffixOutput are the stored pieces restored on read.
        var info4 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutput,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutput = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextOutput",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextOutput", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };

        // TextOutput gets no nullability flags, so a null passes through in both directions even
        // when annotations are enforced.
        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);

        // TextSuffixOutput round-trips on its own key. Nothing in this table fills it from
        // TextOutput or the reverse.
        var info5 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextSuffixOutput,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextSuffixOutput = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextSuffixOutput",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextSuffixOutput", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };

        // Like TextOutput, this entry accepts null both ways.
        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);

        // TextMode is an enum read and written through the options' enum handling. By default a
        // stored number naming no member, such as 99, is still assigned as is.
        var info6 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>
        {
            // The setter's value! only silences a compiler nullability warning and adds no runtime
            // check. For this enum it has no effect.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextMode,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextMode = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextMode",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextMode), global::System.Array.Empty<global::System.Type>(), null),
        };

        // If the options register a string enum converter, an unknown member name in the JSON
        // makes the read throw JsonException.
        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(options, info6);

        // Text round-trips on its own key. No nullability flags are set, so a JSON null is
        // assigned as null.
        var info7 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Text,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Text = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Text",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("Text", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };

        // Text is the eighth entry, so on output its key comes after TextMode and before the two
        // alignment keys.
        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info7);

        // UseCustomTextAlignment accepts only the JSON literals true and false. A stored 1 or
        // "true" makes the read throw JsonException, because number handling does not apply to
        // bool.
        var info8 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).UseCustomTextAlignment,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).UseCustomTextAlignment = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "UseCustomTextAlignment",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("UseCustomTextAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };

        // The table does not tie this flag to TextAlignment. Both are written and read
        // independently of each other.
        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

        // TextAlignment is a non-nullable enum, unlike DefaultTextAlignment. A JSON null for it
        // fails on read unless the resolved converter accepts null.
        var info9 = new JsonPropertyInfoValues<global::System.Windows.TextAlignment>
        {
            // The attribute lookup asks for the non-nullable TextAlignment type. Changing the
            // property to a nullable type without changing this type argument would make
            // GetProperty return null.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextAlignment,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextAlignment = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextAlignment",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Windows.TextAlignment), global::System.Array.Empty<global::System.Type>(), null),
        };

        // This entry fills the last slot, index 9, matching the length of 10 set at the top.
        properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.TextAlignment>(options, info9);

        // The caller receives the array as built. Every slot is filled at this point, which type
        // info creation needs.
        return properties;
    }
}
