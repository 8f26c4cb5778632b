/*
 * Supplies System.Text.Json metadata for two read-only result types and the constructor parameter
 * descriptors for ReadOnlyInternalChannelSettings. The public properties cache the JsonTypeInfo
 * that Options.GetTypeInfo returns for each type. The Create_ methods build that metadata: a
 * parameterized-constructor creator for deserialization, property and constructor-parameter
 * initializers, and a direct serialize handler. Neither type has a parameterless creator, so
 * reading JSON always goes through their constructors. ReadOnlyListCalculationResult writes out
 * only its Lists dictionary.
 */
#nullable enable

#pragma warning disable CS9113 // Parameter is unread.

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using IGraphTemplate = ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate;


// CalculationResult JSON Serialization logic

// -- 1.Specific Calculation results to be serialized

// -- 2. Serializeable Deserialization targets

// --- 2.1 Variable Types used in the serialized class instances above

// --- 2.2 Individual Converters

// -- 3.1 Attribute serialization types

// -- 3.2 Supporting types

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
    /// <summary>
    /// Describes the nine constructor parameters of ReadOnlyInternalChannelSettings, with Position
    /// 0 to 8. Each Position is the index of that parameter in the argument array handed to the
    /// creator. The order must match the constructor's signature. IsNullable is false for Id,
    /// Description and the two bools, and true for ListId, ChannelProperties,
    /// AnalysisChannelProperties, MetaAttributes and Series.
    /// </summary>
    private static JsonParameterInfoValues[] ReadOnlyInternalChannelSettingsCtorParamInit() => new []
    {
        // Id
        new JsonParameterInfoValues
        {
            // Name is the key that ties an incoming JSON property to this parameter. Renaming the
            // constructor parameter without updating this name would stop that property from
            // binding.
            Name = "Id",
            ParameterType = typeof(string),
            Position = 0,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false
        },
        // ListId
        new JsonParameterInfoValues
        {
            Name = "ListId",
            ParameterType = typeof(string),
            Position = 1,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true
        },
        // IsList
        new JsonParameterInfoValues
        {
            Name = "IsList",
            ParameterType = typeof(bool),
            Position = 2,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false
        },
        // ChannelProperties
        new JsonParameterInfoValues
        {
            Name = "ChannelProperties",
            ParameterType = typeof(object),
            Position = 3,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true
        },
        // AnalysisChannelProperties
        new JsonParameterInfoValues
        {
            Name = "AnalysisChannelProperties",
            ParameterType = typeof(AnalysisChannelProperties),
            Position = 4,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true
        },
        // Description
        new JsonParameterInfoValues
        {
            Name = "Description",
            ParameterType = typeof(string),
            Position = 5,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false
        },
        // IsError
        new JsonParameterInfoValues
        {
            Name = "IsError",
            ParameterType = typeof(bool),
            Position = 6,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false
        },
        // MetaAttributes
        new JsonParameterInfoValues
        {
            Name = "MetaAttributes",
            ParameterType = typeof(MetaAttributeCollection),
            Position = 7,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true
        },
        // Series
        new JsonParameterInfoValues
        {
            Name = "Series",
            ParameterType = typeof(Series),
            Position = 8,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true
        }
    };

    /// <summary>
    /// The ??= keeps the first resolved JsonTypeInfo in the backing field. Only the first access
    /// pays for Options.GetTypeInfo and the cast; later reads return the cached instance.
    /// </summary>
    public JsonTypeInfo<ReadOnlyListCalculationResult> ReadOnlyListCalculationResult
    {
        get => _ReadOnlyListCalculationResult ??= (JsonTypeInfo<ReadOnlyListCalculationResult>)Options.GetTypeInfo(typeof(ReadOnlyListCalculationResult));
    }

    /// <summary>
    /// When the options hold a runtime custom converter for this type,
    /// TryGetTypeInfoForRuntimeCustomConverter supplies the type info itself. The object-info build
    /// below is then skipped. OriginatingResolver is still set on both paths.
    /// </summary>
    private JsonTypeInfo<ReadOnlyListCalculationResult> Create_ReadOnlyListCalculationResult(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<ReadOnlyListCalculationResult>(options, out JsonTypeInfo<ReadOnlyListCalculationResult> jsonTypeInfo))
        {
            // ObjectCreator is null, so the only way to build an instance is the one-argument
            // constructor. args[0] is cast to the Lists dictionary type that
            // ReadOnlyListCalculationResultCtorParamInit declares at position 0.
            var objectInfo = new JsonObjectInfoValues<ReadOnlyListCalculationResult>
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = args => new ReadOnlyListCalculationResult((Dictionary<string, ReadOnlyListChannelCalculationResult>)args[0]),
                PropertyMetadataInitializer = _ => ReadOnlyListCalculationResultPropInit(options),
                ConstructorParameterMetadataInitializer = ReadOnlyListCalculationResultCtorParamInit,
                // This intermediate lambda expression is needed for trimming.
                ConstructorAttributeProviderFactory = () => typeof(ReadOnlyListCalculationResult).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, types: new[] { typeof(Dictionary<string, ReadOnlyListChannelCalculationResult>) }, modifiers: null),
                SerializeHandler = ReadOnlyListCalculationResultSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // A null NumberHandling leaves number handling to whatever the options specify.
            jsonTypeInfo.NumberHandling = null;
        }

        // Records this context as the resolver that produced the info, including when it came from
        // the custom-converter path.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Builds two property entries. ListChannelCalculationResults is typed as object, has no getter
    /// or setter, and is ignored Always, so it is never read or written. Lists is included through
    /// JsonInclude and read by its getter. Its setter throws, so on deserialization Lists can only
    /// be filled through the constructor parameter.
    /// </summary>
    private static JsonPropertyInfo[] ReadOnlyListCalculationResultPropInit(JsonSerializerOptions options)
    {
        var properties = new JsonPropertyInfo[2];

        var info0 = new JsonPropertyInfoValues<object>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ReadOnlyListCalculationResult),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ListChannelCalculationResults",
            JsonPropertyName = null,
            // This intermediate lambda expression is needed for trimming.
            AttributeProviderFactory = () => null
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        // IsGetNullable false marks the getter result as non-nullable for nullable-annotation
        // checks.
        properties[0].IsGetNullable = false;

        var info1 = new JsonPropertyInfoValues<Dictionary<string, ReadOnlyListChannelCalculationResult>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ReadOnlyListCalculationResult),
            Converter = null,
            Getter = static (obj) => ((ReadOnlyListCalculationResult)obj).Lists,
            Setter = static (_, _) => throw new InvalidOperationException("The member 'ReadOnlyListCalculationResult.Lists' has been annotated with the JsonIncludeAttribute but is not visible to the source generator."),
            IgnoreCondition = null,
            HasJsonInclude = true,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Lists",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(ReadOnlyListCalculationResult).GetProperty("Lists", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Dictionary<string, ReadOnlyListChannelCalculationResult>), Array.Empty<Type>(), null)
        };

        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        // Lists is also declared non-nullable on read, matching the non-nullable lists constructor
        // parameter.
        properties[1].IsGetNullable = false;

        return properties;
    }

    /// <summary>
    /// The fast path writes JSON null for a null value. Otherwise it writes an object with one
    /// property, PropName_Lists, whose value comes from the dictionary handler. The ignored
    /// ListChannelCalculationResults never appears, so the output is always shaped as {name: {…}}
    /// with exactly one key.
    /// </summary>
    private void ReadOnlyListCalculationResultSerializeHandler(Utf8JsonWriter writer, ReadOnlyListCalculationResult? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WritePropertyName(PropName_Lists);
        DictionaryStringReadOnlyListChannelCalculationResultSerializeHandler(writer, value.Lists);
        writer.WriteEndObject();
    }

    /// <summary>
    /// The single parameter is named lowercase "lists". System.Text.Json pairs constructor
    /// parameters with properties by case-insensitive name, so it matches the Lists property and
    /// receives the value read for it.
    /// </summary>
    private static JsonParameterInfoValues[] ReadOnlyListCalculationResultCtorParamInit() => new []
    {
        // lists
        new JsonParameterInfoValues
        {
            Name = "lists",
            ParameterType = typeof(Dictionary<string, ReadOnlyListChannelCalculationResult>),
            Position = 0,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false
        }
    };

    /// <summary>
    /// This property uses the same lazy cache as ReadOnlyListCalculationResult: resolve once
    /// through Options, then reuse the stored instance.
    /// </summary>
    public JsonTypeInfo<ReadOnlyListChannelCalculationResult> ReadOnlyListChannelCalculationResult
    {
        get => _ReadOnlyListChannelCalculationResult ??= (JsonTypeInfo<ReadOnlyListChannelCalculationResult>)Options.GetTypeInfo(typeof(ReadOnlyListChannelCalculationResult));
    }

    /// <summary>
    /// This mirrors Create_ReadOnlyListCalculationResult, but with a five-argument constructor. The
    /// creator casts args positionally as string, string, IReadOnlyList&lt;string&gt;, ListMetadata
    /// and bool. Those positions must agree with ReadOnlyListChannelCalculationResultCtorParamInit,
    /// or the casts fail at deserialization.
    /// </summary>
    private JsonTypeInfo<ReadOnlyListChannelCalculationResult> Create_ReadOnlyListChannelCalculationResult(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<ReadOnlyListChannelCalculationResult>(options, out JsonTypeInfo<ReadOnlyListChannelCalculationResult> jsonTypeInfo))
        {
            var objectInfo = new JsonObjectInfoValues<ReadOnlyListChannelCalculationResult>
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = args => new ReadOnlyListChannelCalculationResult((string)args[0], (string)args[1], (IReadOnlyList<string>)args[2], (ListMetadata)args[3], (bool)args[4]),
                PropertyMetadataInitializer = _ => ReadOnlyListChannelCalculationResultPropInit(options),
                ConstructorParameterMetadataInitializer = ReadOnlyListChannelCalculationResultCtorParamInit,
                // This intermediate lambda expression is needed for trimming.
                ConstructorAttributeProviderFactory = () => typeof(ReadOnlyListChannelCalculationResult).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, types: new[] { typeof(string), typeof(string), typeof(IReadOnlyList<string>), typeof(ListMetadata), typeof(bool) }, modifiers: null),
                SerializeHandler = ReadOnlyListChannelCalculationResultSerializeHandler
            };

            // CreateObjectInfo combines the creator, the initializers and the serialize handler
            // into a single JsonTypeInfo bound to these options.
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // This marks the info as coming from this context before it is returned to be cached.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
