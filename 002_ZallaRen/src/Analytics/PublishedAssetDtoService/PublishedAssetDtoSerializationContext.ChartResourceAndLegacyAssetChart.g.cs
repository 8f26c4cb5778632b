using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.Common;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

using ZallaRen.AnalyticsProperties.PublishedAssets;

#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used
#pragma warning disable CS8600 // Dereference of a possibly null reference.
#pragma warning disable CS8619 // Nullability of reference types in value doesn't match target type.
#pragma warning disable SYSLIB1104 // The type or member mutates state on a JsonSerializerContext instance and may result in unexpected behavior.
public partial class PublishedAssetDtoSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource> Create_ChartResource(global::System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource> jsonTypeInfo))
        {
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource> objectInfo = new()
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => { return new global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource((string)args[0], (string)args[1], (string)args[2], (string)args[3], (global::System.Collections.ObjectModel.Collection<string>)args[4], (string[])args[5], (global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)args[6], (global::ZallaRen.Common.Mri)args[7]); },
                PropertyMetadataInitializer = _ => ChartResourcePropInit(options),
                ConstructorParameterMetadataInitializer = ChartResourceCtorParamInit,
                ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, new[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(global::System.Collections.ObjectModel.Collection<string>), typeof(string[]), typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity), typeof(global::ZallaRen.Common.Mri) }, modifiers: null),
                SerializeHandler = ChartResourceSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ChartResourcePropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[10];

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info0 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Id,
            Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Id = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Id",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("Id", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info1 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Title,
            Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Title = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Title",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("Title", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info2 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Comment,
            Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Comment = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Comment",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("Comment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
        properties[2].IsGetNullable = false;
        properties[2].IsSetNullable = false;

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info3 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).OriginalComment,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "OriginalComment",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("OriginalComment", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string[]> info4 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).UsedSeriesNames,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "UsedSeriesNames",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("UsedSeriesNames", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string[]), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);
        properties[4].IsGetNullable = false;

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.ObjectModel.Collection<string>> info5 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Tags,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Tags",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("Tags", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::System.Collections.ObjectModel.Collection<string>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);
        properties[5].IsGetNullable = false;

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity> info6 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Interactivity,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Interactivity",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("Interactivity", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);
        properties[6].IsGetNullable = false;

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Mri> info7 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).DocumentLink,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DocumentLink",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("DocumentLink", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Mri), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info8 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Author,
            Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Author = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Author",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("Author", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTimeOffset?> info9 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Created,
            Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)obj).Created = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Created",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource).GetProperty("Created", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::System.DateTimeOffset?), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

        return properties;
    }

    private void ChartResourceSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        writer.WriteString(PropName_Id, value.Id);
        writer.WriteString(PropName_Title, value.Title);
        writer.WriteString(PropName_Comment, value.Comment);
        writer.WriteString(PropName_OriginalComment, value.OriginalComment);
        writer.WritePropertyName(PropName_UsedSeriesNames);
        StringArraySerializeHandler(writer, value.UsedSeriesNames);
        writer.WritePropertyName(PropName_Tags);
        CollectionStringSerializeHandler(writer, value.Tags);
        writer.WritePropertyName(PropName_Interactivity);
        AssetInteractivitySerializeHandler(writer, value.Interactivity);
        writer.WritePropertyName(PropName_DocumentLink);
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.DocumentLink, Mri);
        writer.WriteString(PropName_Author, value.Author);
        writer.WritePropertyName(PropName_Created);
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.Created, NullableDateTimeOffset);

        writer.WriteEndObject();
    }

    private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ChartResourceCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
    {
        new()
        {
            Name = "id",
            ParameterType = typeof(string),
            Position = 0,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false,
        },
        new()
        {
            Name = "title",
            ParameterType = typeof(string),
            Position = 1,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false,
        },
        new()
        {
            Name = "comment",
            ParameterType = typeof(string),
            Position = 2,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false,
        },
        new()
        {
            Name = "originalComment",
            ParameterType = typeof(string),
            Position = 3,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true,
        },
        new()
        {
            Name = "tags",
            ParameterType = typeof(global::System.Collections.ObjectModel.Collection<string>),
            Position = 4,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false,
        },
        new()
        {
            Name = "usedSeriesNames",
            ParameterType = typeof(string[]),
            Position = 5,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false,
        },
        new()
        {
            Name = "interactivity",
            ParameterType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity),
            Position = 6,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false,
        },
        new()
        {
            Name = "documentLink",
            ParameterType = typeof(global::ZallaRen.Common.Mri),
            Position = 7,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true,
        },
    };

    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart> LegacyAssetChart
    {
        get => _LegacyAssetChart ?? (_LegacyAssetChart = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart>)Options.GetTypeInfo(typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart)));
    }

    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart> Create_LegacyAssetChart(global::System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart> jsonTypeInfo))
        {
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart> objectInfo = new()
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => { return new global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart((string)args[0], (string)args[1], (global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity?)args[2], (string?)args[3], (string?)args[4], (global::System.DateTimeOffset)args[5], (global::System.Guid)args[6], (int)args[7], (global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult?)args[8]); },
                PropertyMetadataInitializer = _ => LegacyAssetChartPropInit(options),
                ConstructorParameterMetadataInitializer = LegacyAssetChartCtorParamInit,
                ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, new[] { typeof(string), typeof(string), typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity), typeof(string), typeof(string), typeof(global::System.DateTimeOffset), typeof(global::System.Guid), typeof(int), typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult) }, modifiers: null),
                SerializeHandler = LegacyAssetChartSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
#pragma warning restore SYSLIB1104 // The type or member mutates state on a JsonSerializerContext instance and may result in unexpected behavior.
#pragma warning restore CS8619 // Nullability of reference types in value doesn't match target type.
#pragma warning restore CS8600 // Dereference of a possibly null reference.
#pragma warning restore CS0219 // Variable assigned but never used
#pragma warning restore CS0162 // Unreachable code
