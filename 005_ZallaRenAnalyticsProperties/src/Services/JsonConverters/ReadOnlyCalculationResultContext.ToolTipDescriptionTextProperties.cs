/*
 * Builds the System.Text.Json property metadata for TextProperties, so the serializer can read and
 * write that type through direct lambdas instead of reflecting over its members. The single method
 * fills a ten-slot array in a fixed order and hands each slot to JsonMetadataServices together
 * with the caller's options. Four slots are getter-only: TextOutputWithSuffix, Font,
 * DefaultTextAlignment, and ExpressionContext, which has no accessors at all. Those are written
 * out but never assigned when reading. The other six have both a getter and a setter, so they
 * round-trip.
 */
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using TextAlignment = System.Windows.TextAlignment;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext
    {
        /// <summary>
        /// Returns one JsonPropertyInfo per TextProperties member, created against the given
        /// options so that converters, naming and ignore settings come from the caller. Each entry
        /// casts the incoming object to TextProperties inside a static lambda. Passing any other
        /// object type would throw an InvalidCastException on the first get or set.
        /// </summary>
        private static JsonPropertyInfo[] ToolTipDescriptionTextPropertiesPropInit(JsonSerializerOptions options)
        {
            // The size must match the ten slots filled below. Adding a member without growing the
            // array throws IndexOutOfRangeException. Growing the array without filling the new
            // slot leaves a null entry.
            var properties = new JsonPropertyInfo[10];

            // TextOutputWithSuffix has a getter and no setter. It appears in serialized output,
            // but a value present in incoming JSON is not assigned back.
            var info0Values = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = static obj => ((TextProperties)obj).TextOutputWithSuffix,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextOutputWithSuffix",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TextProperties).GetProperty("TextOutputWithSuffix", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
            };
            // Converter is null here and in every other slot, so CreatePropertyInfo resolves the
            // converter for each property type from the options.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0Values);
            // Declares that this getter never yields null. When the options respect nullable
            // annotations, serializing a null TextOutputWithSuffix is rejected instead of written
            // as JSON null.
            properties[0].IsGetNullable = false;

            // ExpressionContext is typed only as object, has no accessors, and uses
            // IgnoreCondition Always. It is skipped in both directions, and its attribute factory
            // returns null, so no attributes are consulted. It still occupies slot 1, so the later
            // indices do not shift.
            var info1Values = new JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExpressionContext",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<object>(options, info1Values);

            // Font is read-only at this level. The nested FontProperties object is written through
            // whatever metadata the options supply for that type, and incoming JSON does not
            // replace the instance.
            var info2Values = new JsonPropertyInfoValues<FontProperties>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = static obj => ((TextProperties)obj).Font,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Font",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TextProperties).GetProperty("Font", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, binder: null, typeof(ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties), Array.Empty<Type>(), modifiers: null),
            };
            // CreatePropertyInfo receives FontProperties as its type argument, so the converter
            // for this slot is resolved for FontProperties rather than for a general object.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<FontProperties>(options, info2Values);
            // Font gets the same non-null declaration as slot 0. The string slots that can be set
            // do not get it, so a null Text or TextOutput is accepted.
            properties[2].IsGetNullable = false;

            // DefaultTextAlignment is a nullable TextAlignment with no setter. A null value is
            // written as JSON null unless the options' default ignore condition drops nulls. This
            // is a separate member from the non-nullable TextAlignment in slot 9.
            var info3Values = new JsonPropertyInfoValues<TextAlignment?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = static obj => ((TextProperties)obj).DefaultTextAlignment,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DefaultTextAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TextProperties).GetProperty("DefaultTextAlignment", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, binder: null, typeof(TextAlignment?), Array.Empty<Type>(), modifiers: null),
            };
            // IsGetNullable is not set here, so a null DefaultTextAlignment stays permitted under
            // nullable-annotation checks.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<TextAlignment?>(options, info3Values);

            // TextOutput is read and written. Because TextOutputWithSuffix is getter-only,
            // TextOutput and TextSuffixOutput are the writable text members this metadata restores
            // from JSON.
            var info4Values = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = static obj => ((TextProperties)obj).TextOutput,
                Setter = static (obj, value) => ((TextProperties)obj).TextOutput = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextOutput",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TextProperties).GetProperty("TextOutput", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
            };
            // The AttributeProviderFactory for each slot looks up the property by name with the
            // exact return type and an empty index list. Renaming a property or changing its type
            // makes that lookup return null.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4Values);

            // TextSuffixOutput can be set, so a suffix present in the JSON replaces the current
            // value on deserialization.
            var info5Values = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = static obj => ((TextProperties)obj).TextSuffixOutput,
                Setter = static (obj, value) => ((TextProperties)obj).TextSuffixOutput = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextSuffixOutput",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TextProperties).GetProperty("TextSuffixOutput", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5Values);

            // TextMode uses the enum converter found in the options. With default options it is
            // written as its numeric value. A string enum converter registered in the options
            // changes that to names.
            var info6Values = new JsonPropertyInfoValues<TextMode>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = static obj => ((TextProperties)obj).TextMode,
                Setter = static (obj, value) => ((TextProperties)obj).TextMode = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TextProperties).GetProperty("TextMode", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, binder: null, typeof(TextMode), Array.Empty<Type>(), modifiers: null),
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo<TextMode>(options, info6Values);

            // Text is a plain read/write string. It has no null declaration, so null is both
            // written and read back.
            var info7Values = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = static obj => ((TextProperties)obj).Text,
                Setter = static (obj, value) => ((TextProperties)obj).Text = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Text",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TextProperties).GetProperty("Text", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, info7Values);

            // UseCustomTextAlignment is a bool that is read and written. It is stored
            // independently of the two alignment members, and nothing in this metadata ties their
            // values together.
            var info8Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = static obj => ((TextProperties)obj).UseCustomTextAlignment,
                Setter = static (obj, value) => ((TextProperties)obj).UseCustomTextAlignment = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UseCustomTextAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TextProperties).GetProperty("UseCustomTextAlignment", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, binder: null, typeof(bool), Array.Empty<Type>(), modifiers: null),
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info8Values);

            // TextAlignment is non-nullable and settable, unlike the getter-only nullable
            // DefaultTextAlignment in slot 3. Both are aliases of System.Windows.TextAlignment
            // through the using directive.
            var info9Values = new JsonPropertyInfoValues<TextAlignment>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TextProperties),
                Converter = null,
                Getter = static obj => ((TextProperties)obj).TextAlignment,
                Setter = static (obj, value) => ((TextProperties)obj).TextAlignment = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TextProperties).GetProperty("TextAlignment", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, binder: null, typeof(TextAlignment), Array.Empty<Type>(), modifiers: null),
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo<TextAlignment>(options, info9Values);

            // The array order is the order these properties are given to the serializer.
            // Reordering the slots changes the order of members in the JSON output unless explicit
            // property-order settings override it.
            return properties;
        }
    }
}
