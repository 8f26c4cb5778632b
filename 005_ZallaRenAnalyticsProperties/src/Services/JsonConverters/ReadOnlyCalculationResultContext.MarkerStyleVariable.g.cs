#nullable enable
#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Buffers;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Nodes;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Enums;
    using ZallaRen.Common.Translations;
    using static System.Text.Json.Serialization.Metadata.JsonMetadataServices;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private static JsonPropertyInfo[] MarkerStyleVariablePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[13];
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(MarkerStyleVariable),
                Converter = null,
                Getter = static obj => ((MarkerStyleVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "TypeName",
                AttributeProviderFactory = static () => typeof(MarkerStyleVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            properties[0].IsGetNullable = false;
            var info1 = new JsonPropertyInfoValues<VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(MarkerStyleVariable),
                Converter = null,
                Getter = static obj => ((MarkerStyleVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "InstanceType",
                AttributeProviderFactory = static () => typeof(MarkerStyleVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(VariableType), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<VariableType>(options, info1);
            var info2 = new JsonPropertyInfoValues<MarkerStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(PrimitiveVariable<ZallaRen.Common.Enums.MarkerStyle>),
                Converter = null,
                Getter = static obj => ((PrimitiveVariable<ZallaRen.Common.Enums.MarkerStyle>)obj).Value,
                Setter = static (obj, value) => ((PrimitiveVariable<ZallaRen.Common.Enums.MarkerStyle>)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "Value",
                AttributeProviderFactory = static () => typeof(PrimitiveVariable<ZallaRen.Common.Enums.MarkerStyle>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.Common.Enums.MarkerStyle), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<MarkerStyle>(options, info2);
            var info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Name,
                Setter = static (obj, value) => ((DocumentVariable)obj).Name = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "Name",
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;
            var info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Description,
                Setter = static (obj, value) => ((DocumentVariable)obj).Description = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "Description",
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;
            var info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).DescriptionOrName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "DescriptionOrName",
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            properties[5].IsGetNullable = false;
            var info6 = new JsonPropertyInfoValues<VariableRestriction>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Restriction,
                Setter = static (obj, value) => ((DocumentVariable)obj).Restriction = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "Restriction",
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(VariableRestriction), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo<VariableRestriction>(options, info6);
            properties[6].IsGetNullable = false;
            properties[6].IsSetNullable = false;
            var info7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).SupportsRestrictions,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "SupportsRestrictions",
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);
            var info8 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Error,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "Error",
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
            properties[8].IsGetNullable = false;
            var info9 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "TypeName",
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
            properties[9].IsGetNullable = false;
            var info10 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "BaseName",
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[10] = JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
            properties[10].IsGetNullable = false;
            var info11 = new JsonPropertyInfoValues<VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "InstanceType",
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(VariableType), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[11] = JsonMetadataServices.CreatePropertyInfo<VariableType>(options, info11);
            var info12 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                PropertyName = "ChannelId",
                AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[12] = JsonMetadataServices.CreatePropertyInfo<string>(options, info12);
            return properties;
        }
    }
}
