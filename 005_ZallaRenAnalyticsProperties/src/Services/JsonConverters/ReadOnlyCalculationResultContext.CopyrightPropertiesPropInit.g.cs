namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.Common;
    using System;
    using System.Reflection;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using System.Windows.Controls;
    using System.Windows;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private static JsonPropertyInfo[] CopyrightPropertiesPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[27];

            var info0Values = new JsonPropertyInfoValues<TextMode?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).DefaultTextMode,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).DefaultTextMode = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DefaultTextMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("DefaultTextMode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(TextMode?), Array.Empty<Type>(), null),
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0Values);

            var info1Values = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).Svg,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).Svg = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Svg",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("Svg", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1Values);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomSvg,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomSvg = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomSvg",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("UseCustomSvg", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2Values);

            var info3Values = new JsonPropertyInfoValues<CopyrightLogotypeMode>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeMode,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeMode = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LogotypeMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("LogotypeMode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(CopyrightLogotypeMode), Array.Empty<Type>(), null),
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3Values);

            var info4Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeMode,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeMode = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomLogotypeMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("UseCustomLogotypeMode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4Values);

            var info5Values = new JsonPropertyInfoValues<Dock>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeAlignmentToText,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeAlignmentToText = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LogotypeAlignmentToText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("LogotypeAlignmentToText", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Dock), Array.Empty<Type>(), null),
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5Values);

            var info6Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeAlignmentToText,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeAlignmentToText = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomLogotypeAlignmentToText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("UseCustomLogotypeAlignmentToText", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6Values);

            var info7Values = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeHeight,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeHeight = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LogotypeHeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("LogotypeHeight", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(double), Array.Empty<Type>(), null),
            };

            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7Values);

            var info8Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeHeight,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeHeight = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomLogotypeHeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("UseCustomLogotypeHeight", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8Values);

            var info9Values = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeMarginToText,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeMarginToText = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LogotypeMarginToText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("LogotypeMarginToText", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(double), Array.Empty<Type>(), null),
            };

            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9Values);

            var info10Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeMarginToText,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeMarginToText = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomLogotypeMarginToText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("UseCustomLogotypeMarginToText", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10Values);

            var info11Values = new JsonPropertyInfoValues<HorizontalAlignment>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeHorizontalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeHorizontalAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LogotypeHorizontalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("LogotypeHorizontalAlignment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(HorizontalAlignment), Array.Empty<Type>(), null),
            };

            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11Values);

            var info12Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeHorizontalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeHorizontalAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomLogotypeHorizontalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("UseCustomLogotypeHorizontalAlignment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12Values);

            var info13Values = new JsonPropertyInfoValues<VerticalAlignment>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeVerticalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).LogotypeVerticalAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LogotypeVerticalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("LogotypeVerticalAlignment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(VerticalAlignment), Array.Empty<Type>(), null),
            };

            properties[13] = JsonMetadataServices.CreatePropertyInfo(options, info13Values);

            var info14Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeVerticalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomLogotypeVerticalAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomLogotypeVerticalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("UseCustomLogotypeVerticalAlignment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            properties[14] = JsonMetadataServices.CreatePropertyInfo(options, info14Values);

            var info15Values = new JsonPropertyInfoValues<VerticalAlignment>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).TextVerticalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).TextVerticalAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextVerticalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("TextVerticalAlignment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(VerticalAlignment), Array.Empty<Type>(), null),
            };

            properties[15] = JsonMetadataServices.CreatePropertyInfo(options, info15Values);

            var info16Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomTextVerticalAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties)obj).UseCustomTextVerticalAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomTextVerticalAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.CopyrightProperties).GetProperty("UseCustomTextVerticalAlignment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            properties[16] = JsonMetadataServices.CreatePropertyInfo(options, info16Values);

            var info17Values = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutputWithSuffix,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextOutputWithSuffix",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextOutputWithSuffix", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };

            properties[17] = JsonMetadataServices.CreatePropertyInfo(options, info17Values);
            properties[17].IsGetNullable = false;

            var info18Values = new JsonPropertyInfoValues<object>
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
                AttributeProviderFactory = static () => null ,
            };

            properties[18] = JsonMetadataServices.CreatePropertyInfo(options, info18Values);

            var info19Values = new JsonPropertyInfoValues<FontProperties>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Font,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Font",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("Font", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(FontProperties), Array.Empty<Type>(), null),
            };

            properties[19] = JsonMetadataServices.CreatePropertyInfo(options, info19Values);
            properties[19].IsGetNullable = false;

            var info20Values = new JsonPropertyInfoValues<TextAlignment?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).DefaultTextAlignment,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DefaultTextAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("DefaultTextAlignment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(TextAlignment?), Array.Empty<Type>(), null),
            };

            properties[20] = JsonMetadataServices.CreatePropertyInfo(options, info20Values);

            var info21Values = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutput,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutput = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextOutput",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextOutput", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };

            properties[21] = JsonMetadataServices.CreatePropertyInfo(options, info21Values);

            var info22Values = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextSuffixOutput,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextSuffixOutput = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextSuffixOutput",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextSuffixOutput", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };

            properties[22] = JsonMetadataServices.CreatePropertyInfo(options, info22Values);

            var info23Values = new JsonPropertyInfoValues<TextMode>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextMode,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextMode = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextMode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(TextMode), Array.Empty<Type>(), null),
            };

            properties[23] = JsonMetadataServices.CreatePropertyInfo(options, info23Values);

            var info24Values = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Text,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Text = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Text",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("Text", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };

            properties[24] = JsonMetadataServices.CreatePropertyInfo(options, info24Values);

            var info25Values = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).UseCustomTextAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).UseCustomTextAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomTextAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("UseCustomTextAlignment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            properties[25] = JsonMetadataServices.CreatePropertyInfo(options, info25Values);

            var info26Values = new JsonPropertyInfoValues<TextAlignment>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextAlignment,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextAlignment = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TextAlignment",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextAlignment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(TextAlignment), Array.Empty<Type>(), null),
            };

            properties[26] = JsonMetadataServices.CreatePropertyInfo(options, info26Values);

            return properties;
        }
    }
}
