#nullable enable
#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used
#pragma warning disable CS8663 // Cannot use initializers because 'init' setters are incompatible with the contract (nullable reference types)

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ToolTipPointInTimeTextPropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[10];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutputWithSuffix,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextOutputWithSuffix",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextOutputWithSuffix", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            properties[0].IsGetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ExpressionContext",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Font,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Font",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("Font", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties>(options, info2);
            properties[2].IsGetNullable = false;

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.TextAlignment?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).DefaultTextAlignment,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DefaultTextAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("DefaultTextAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.TextAlignment?), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.TextAlignment?>(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutput,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutput = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextOutput",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextOutput", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextSuffixOutput,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextSuffixOutput = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextSuffixOutput",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextSuffixOutput", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextMode,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextMode = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(options, info6);

            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Text,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Text = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Text",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("Text", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info7);

            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).UseCustomTextAlignment,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).UseCustomTextAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomTextAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("UseCustomTextAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.TextAlignment>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextAlignment,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.TextAlignment), global::System.Type.EmptyTypes, modifiers: null),
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.TextAlignment>(options, info9);

            return properties;
        }
    }
}
