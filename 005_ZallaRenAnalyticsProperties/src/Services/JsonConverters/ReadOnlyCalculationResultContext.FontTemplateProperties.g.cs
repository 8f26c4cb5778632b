using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Variables;
using Oui = ZallaRen.AnalyticsProperties.Analyses;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows;
using System.Windows.Media;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private static JsonPropertyInfo[] FontTemplatePropertiesPropInit(JsonSerializerOptions options) => new JsonPropertyInfo[]
        {
            JsonMetadataServices.CreatePropertyInfo<bool>(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Oui.Common.FontTemplateProperties),
                Converter = null,
                Getter = static obj => ((Oui.Common.FontTemplateProperties)obj).UniformMargin,
                Setter = static (obj, value) => ((Oui.Common.FontTemplateProperties)obj).UniformMargin = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UniformMargin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Oui.Common.FontTemplateProperties).GetProperty("UniformMargin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), System.Array.Empty<Type>(), null),
            }),
            JsonMetadataServices.CreatePropertyInfo<Thickness>(options, new JsonPropertyInfoValues<Thickness>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Oui.Common.FontTemplateProperties),
                Converter = null,
                Getter = static obj => ((Oui.Common.FontTemplateProperties)obj).Margin,
                Setter = static (obj, value) => ((Oui.Common.FontTemplateProperties)obj).Margin = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Margin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Oui.Common.FontTemplateProperties).GetProperty("Margin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(Thickness), System.Array.Empty<Type>(), null),
            }),
            JsonMetadataServices.CreatePropertyInfo<FontStyle>(options, new JsonPropertyInfoValues<FontStyle>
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
                AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(FontStyle), System.Array.Empty<Type>(), null),
            }),
            JsonMetadataServices.CreatePropertyInfo<FontWeight>(options, new JsonPropertyInfoValues<FontWeight>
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
                AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontWeight", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(FontWeight), System.Array.Empty<Type>(), null),
            }),
            JsonMetadataServices.CreatePropertyInfo<FontStretch>(options, new JsonPropertyInfoValues<FontStretch>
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
                AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontStretch", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(FontStretch), System.Array.Empty<Type>(), null),
            }),
            JsonMetadataServices.CreatePropertyInfo<FontFamily>(options, new JsonPropertyInfoValues<FontFamily>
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
                AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontFamily", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(FontFamily), System.Array.Empty<Type>(), null),
            }),
            JsonMetadataServices.CreatePropertyInfo<double>(options, new JsonPropertyInfoValues<double>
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
                AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("FontSize", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(double), System.Array.Empty<Type>(), null),
            }),
            JsonMetadataServices.CreatePropertyInfo<FontUnit>(options, new JsonPropertyInfoValues<FontUnit>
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
                AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("SelectedFontUnit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(FontUnit), System.Array.Empty<Type>(), null),
            }),
            JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, new JsonPropertyInfoValues<System.Windows.Media.Color>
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
                AttributeProviderFactory = static () => typeof(FontPropertiesBase).GetProperty("TextColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(System.Windows.Media.Color), System.Array.Empty<Type>(), null),
            }),
        };
    }
}
