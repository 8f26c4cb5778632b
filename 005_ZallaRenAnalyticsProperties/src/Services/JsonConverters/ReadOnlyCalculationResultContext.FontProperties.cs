/*
 * Builds the System.Text.Json property metadata for FontProperties, so the serializer reads and
 * writes its twelve public properties through static getter and setter delegates instead of
 * finding them by reflection. FontPropertiesPropInit creates one JsonPropertyInfo per property in
 * a fixed order and returns the array, and the serializer writes the members in that order. The
 * entries come from three declaring types: FontProperties, FontTemplateProperties and
 * FontPropertiesBase. Each delegate casts the incoming object to its own declaring type, so any
 * instance handled here must be all three at once. Every entry leaves converter, number handling
 * and ignore condition unset, so the options passed in decide those.
 */
#pragma warning disable CS0612

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using System.Windows;
    using System.Windows.Media;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.Common;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;

    /// <summary>
    /// Used to generate JSON serialization code
    /// Add to this context anything that you wish to serailize as JSON
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Takes the options that each property info is bound to and builds a fresh array on every
        /// call. Every JsonPropertyName is null, so each JSON name is the PropertyName after the
        /// options' naming policy, if one is set. Every Converter is null, so the converter for
        /// each property type is resolved from the options. Reflection is used only lazily, by the
        /// AttributeProviderFactory lambdas, which look up the public or non-public instance
        /// property with that exact return type and no index parameters.
        /// </summary>
        private static JsonPropertyInfo[] FontPropertiesPropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of entries assigned below, slots 0 to 11. Adding or
            // removing a serialized property means changing this count and renumbering the later
            // indices. The array position also fixes the order in which the properties appear in
            // the written JSON.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[12];

            // UseCustomTextStyle is a plain read-write bool on FontProperties. IgnoreCondition is
            // null, so the value is written even when false, unless the options'
            // DefaultIgnoreCondition says otherwise.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<bool>(
                options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontProperties),
                    Converter = null,
                    Getter = static obj => ((FontProperties)obj).UseCustomTextStyle,
                    Setter = static (obj, value) => ((FontProperties)obj).UseCustomTextStyle = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UseCustomTextStyle",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontProperties).GetProperty("UseCustomTextStyle", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
                });
            // UseCustomTextColor follows the same pattern. The setter delegate assigns the value
            // read from JSON straight to the property and makes no checks of its own.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<bool>(
                options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontProperties),
                    Converter = null,
                    Getter = static obj => ((FontProperties)obj).UseCustomTextColor,
                    Setter = static (obj, value) => ((FontProperties)obj).UseCustomTextColor = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UseCustomTextColor",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontProperties).GetProperty("UseCustomTextColor", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
                });
            // UseCustomTextMargin is the third FontProperties flag. Because the three flags take
            // slots 0 to 2, they come before the template and base members in the output.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<bool>(
                options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontProperties),
                    Converter = null,
                    Getter = static obj => ((FontProperties)obj).UseCustomTextMargin,
                    Setter = static (obj, value) => ((FontProperties)obj).UseCustomTextMargin = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UseCustomTextMargin",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontProperties).GetProperty("UseCustomTextMargin", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
                });
            // From here the declaring type changes to FontTemplateProperties, and the getter casts
            // obj to that type. The cast succeeds only if the FontProperties instance is also a
            // FontTemplateProperties; any other object raises InvalidCastException on the first
            // read or write.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(
                options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontTemplateProperties),
                    Converter = null,
                    Getter = static obj => ((FontTemplateProperties)obj).UniformMargin,
                    Setter = static (obj, value) => ((FontTemplateProperties)obj).UniformMargin = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UniformMargin",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontTemplateProperties).GetProperty("UniformMargin", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
                });
            // Margin is a Thickness, a WPF struct. Converter is null, so the serializer must
            // resolve a converter for Thickness from the options. The struct is read and written
            // as one value, and the setter assigns a new copy rather than changing parts of the
            // existing one.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<Thickness>(
                options,
                new JsonPropertyInfoValues<Thickness>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontTemplateProperties),
                    Converter = null,
                    Getter = static obj => ((FontTemplateProperties)obj).Margin,
                    Setter = static (obj, value) => ((FontTemplateProperties)obj).Margin = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Margin",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontTemplateProperties).GetProperty("Margin", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(Thickness), global::System.Array.Empty<global::System.Type>(), null)
                });
            // The remaining entries are declared on FontPropertiesBase, so the casts again depend
            // on the instance deriving from it. FontStyle is a WPF struct, and like Margin its
            // JSON shape depends entirely on the converter the options supply for FontStyle.
            properties[5] = JsonMetadataServices.CreatePropertyInfo<FontStyle>(
                options,
                new JsonPropertyInfoValues<FontStyle>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontPropertiesBase),
                    Converter = null,
                    Getter = static obj => ((FontPropertiesBase)obj).FontStyle,
                    Setter = static (obj, value) => ((FontPropertiesBase)obj).FontStyle = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontStyle",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontStyle", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(FontStyle), global::System.Array.Empty<global::System.Type>(), null)
                });
            // FontWeight is another WPF struct handled the same way as FontStyle. Nothing in this
            // entry maps it to a number or a name; the resolved converter alone decides.
            properties[6] = JsonMetadataServices.CreatePropertyInfo<FontWeight>(
                options,
                new JsonPropertyInfoValues<FontWeight>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontPropertiesBase),
                    Converter = null,
                    Getter = static obj => ((FontPropertiesBase)obj).FontWeight,
                    Setter = static (obj, value) => ((FontPropertiesBase)obj).FontWeight = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontWeight",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontWeight", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(FontWeight), global::System.Array.Empty<global::System.Type>(), null)
                });
            // FontStretch is the third WPF typographic struct. It too is resolved through the
            // options rather than through a converter fixed on the property.
            properties[7] = JsonMetadataServices.CreatePropertyInfo<FontStretch>(
                options,
                new JsonPropertyInfoValues<FontStretch>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontPropertiesBase),
                    Converter = null,
                    Getter = static obj => ((FontPropertiesBase)obj).FontStretch,
                    Setter = static (obj, value) => ((FontPropertiesBase)obj).FontStretch = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontStretch",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontStretch", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(FontStretch), global::System.Array.Empty<global::System.Type>(), null)
                });
            // FontFamily is a reference type. Unlike some string entries elsewhere in this
            // context, it gets no IsGetNullable or IsSetNullable override, so a null family is not
            // rejected by nullable-annotation checks on either write or read.
            properties[8] = JsonMetadataServices.CreatePropertyInfo<FontFamily>(
                options,
                new JsonPropertyInfoValues<FontFamily>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontPropertiesBase),
                    Converter = null,
                    Getter = static obj => ((FontPropertiesBase)obj).FontFamily,
                    Setter = static (obj, value) => ((FontPropertiesBase)obj).FontFamily = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontFamily",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontFamily", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(FontFamily), global::System.Array.Empty<global::System.Type>(), null)
                });
            // FontSize is a double. NumberHandling is null, so the options decide whether it may
            // be read from, or written as, a JSON string. Named values such as NaN also follow the
            // options.
            properties[9] = JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontPropertiesBase),
                    Converter = null,
                    Getter = static obj => ((FontPropertiesBase)obj).FontSize,
                    Setter = static (obj, value) => ((FontPropertiesBase)obj).FontSize = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontSize",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontSize", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null)
                });
            // SelectedFontUnit has type FontUnit and is serialized under that property name.
            // Whether it appears as a number or as text depends on the converter the options
            // resolve for FontUnit.
            properties[10] = JsonMetadataServices.CreatePropertyInfo<FontUnit>(
                options,
                new JsonPropertyInfoValues<FontUnit>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontPropertiesBase),
                    Converter = null,
                    Getter = static obj => ((FontPropertiesBase)obj).SelectedFontUnit,
                    Setter = static (obj, value) => ((FontPropertiesBase)obj).SelectedFontUnit = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SelectedFontUnit",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("SelectedFontUnit", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(FontUnit), global::System.Array.Empty<global::System.Type>(), null)
                });
            // TextColor is a WPF Color struct in the last slot, index 11, which is why the array
            // above has twelve slots. If another entry is appended after it, that count must grow
            // with it.
            properties[11] = JsonMetadataServices.CreatePropertyInfo<Color>(
                options,
                new JsonPropertyInfoValues<Color>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(FontPropertiesBase),
                    Converter = null,
                    Getter = static obj => ((FontPropertiesBase)obj).TextColor,
                    Setter = static (obj, value) => ((FontPropertiesBase)obj).TextColor = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "TextColor",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("TextColor", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(Color), global::System.Array.Empty<global::System.Type>(), null)
                });

            // Returns the filled array. Each of the slots 0 through 11 is assigned exactly once
            // above, so no null entry reaches the caller.
            return properties;
        }
    }
}
