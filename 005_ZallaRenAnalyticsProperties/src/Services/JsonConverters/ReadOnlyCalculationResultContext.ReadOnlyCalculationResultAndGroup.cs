/*
 * Supplies System.Text.Json metadata for three calculation-result types, so that they can be
 * written and read without reflecting over their members. For each type, a public property returns
 * cached metadata taken from Options. A Create_ method builds the metadata when no custom
 * converter takes the type, and a PropInit method describes the type's properties. A CtorParamInit
 * method lists the constructor parameters that JSON members bind to when reading, and a
 * SerializeHandler method writes a value directly. The constructor creators index their args array
 * by the Position values declared in the matching CtorParamInit list, so the two must stay in the
 * same order.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Translations;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    
    
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver {

        /// <summary>
        /// Describes the eleven constructor parameters of ReadOnlyCalculationResult, in positions 0
        /// through 10. When reading, each JSON property is matched to a parameter by name and its
        /// value is placed in the args slot given by Position. For example, "analysisId" goes to
        /// args[1], as a Guid. Renaming or reordering a parameter means changing this list and the
        /// constructor creator together. Every entry has no default value and is declared
        /// non-nullable.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ReadOnlyCalculationResultCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                // The name "internalSettings2" is the parameter's name as it stands, so a JSON
                // member has to match it to bind to position 2.
                Name = "isCalculated",
                ParameterType = typeof(bool),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "analysisId",
                ParameterType = typeof(global::System.Guid),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "internalSettings2",
                ParameterType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings),
                Position = 2,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "timeSeries",
                ParameterType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup),
                Position = 3,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "ordinalSeries",
                ParameterType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup),
                Position = 4,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "lists",
                ParameterType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult),
                Position = 5,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "variableLookup",
                ParameterType = typeof(global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>),
                Position = 6,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "usesEmbeddedSeries",
                ParameterType = typeof(bool),
                Position = 7,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "hasRevisionWarning",
                ParameterType = typeof(bool),
                Position = 8,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "isUsingMissingFunctions",
                ParameterType = typeof(bool),
                Position = 9,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "internalChannelSettingsById",
                ParameterType = typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>),
                Position = 10,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
        };

        /// <summary>
        /// The <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo"/> for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup> ReadOnlyCalculationResultGroup
        {
            // The first read asks Options for the metadata, and the result is kept in
            // _ReadOnlyCalculationResultGroup. Later reads return the kept instance without going
            // back to Options, so it is built once per context in the ordinary case.
            get => _ReadOnlyCalculationResultGroup ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup));
        }

        /// <summary>
        /// Builds the metadata for ReadOnlyCalculationResultGroup, reading through its one-argument
        /// constructor and writing through ReadOnlyCalculationResultGroupSerializeHandler. The
        /// options passed in are captured by the property initializer lambda, so the property list
        /// is built against the same options.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup> Create_ReadOnlyCalculationResultGroup(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The object metadata below is assembled only when this call returns false. When it
            // returns true, its out value is used as it is, and only OriginatingResolver is set on
            // it.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup> jsonTypeInfo))
            {
                // ObjectCreator is null because the type has no parameterless path here. Reading
                // has to collect args first and then call the constructor with args[0] cast to the
                // Items dictionary. The attribute provider factory looks up that exact
                // constructor, public or not, by its single parameter type.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup((global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>)args[0]),
                    PropertyMetadataInitializer = _ => ReadOnlyCalculationResultGroupPropInit(options),
                    ConstructorParameterMetadataInitializer = ReadOnlyCalculationResultGroupCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, new global::System.Type[] { typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>) }, modifiers: null),
                    SerializeHandler = ReadOnlyCalculationResultGroupSerializeHandler,
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null NumberHandling leaves number handling to whatever the options specify
                // rather than setting a type-level rule.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both branches, so the metadata always records this context as the
            // resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns two property descriptions. ChannelCalculationResults is registered only so that
        /// it is always ignored. Items is the single member that is written or read.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ReadOnlyCalculationResultGroupPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            // The ChannelCalculationResults entry has no getter or setter and uses
            // IgnoreCondition.Always, so it never appears in output and any JSON member with that
            // name is skipped on reading. It is typed as object because no value is ever taken
            // from it.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChannelCalculationResults",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info0);
            // Marks the entry as non-nullable for any nullable-annotation checks the options apply
            // when getting values.
            properties[0].IsGetNullable = false;

            // Items is read through its getter when writing. On reading, it lines up by name with
            // the "items" constructor parameter, so the dictionary arrives through the
            // constructor. The setter only throws InvalidOperationException, so reading cannot
            // fill Items by assignment.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup)obj).Items,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("The member \'ReadOnlyCalculationResultGroup.Items\' has been annotated with the Js" +
            "onIncludeAttribute but is not visible to the source generator."),
                IgnoreCondition = null,
                HasJsonInclude = true,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Items",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup).GetProperty("Items", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The property info is created against the Dictionary<string,
            // ReadOnlyChannelCalculationResult> type, so the dictionary's own metadata from the
            // options governs how its entries are converted.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>>(options, info1);
            properties[1].IsGetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a group directly, without going through property metadata. A group with Items
        /// holding one channel under key "a" comes out as {"Items":{"a":...}}, with the entry
        /// written by the dictionary handler. ChannelCalculationResults is never written, which
        /// matches its Always-ignore entry above.
        /// </summary>
        private void ReadOnlyCalculationResultGroupSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup value)
        {
            // A null group becomes a JSON null token rather than an empty object, and nothing
            // further is written.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The name is written from PropName_Items. Changing the Items name in the property
            // metadata without changing this value would make writing and reading disagree.
            writer.WritePropertyName(PropName_Items);
            DictionaryStringReadOnlyChannelCalculationResultSerializeHandler(writer, value.Items);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the one constructor parameter of ReadOnlyCalculationResultGroup. The "items"
        /// entry at position 0 is what places the Items value in args[0] for the constructor
        /// creator.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ReadOnlyCalculationResultGroupCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "items",
                ParameterType = typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
        };

        /// <summary>
        /// The <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo"/> for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult> ReadOnlyChannelCalculationResult
        {
            // Caches the ReadOnlyChannelCalculationResult metadata from Options on first access,
            // in the same way as the group property above.
            get => _ReadOnlyChannelCalculationResult ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult));
        }

        /// <summary>
        /// Builds the metadata for ReadOnlyChannelCalculationResult, reading through an
        /// eight-parameter constructor and writing through
        /// ReadOnlyChannelCalculationResultSerializeHandler. As with the group, a true result from
        /// the converter check skips the build.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult> Create_ReadOnlyChannelCalculationResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult> jsonTypeInfo))
            {
                // The creator casts args by position: four strings, a MetaAttributeCollection, a
                // Series, a bool and a final string. ReadOnlyChannelCalculationResultCtorParamInit
                // must declare the same positions and types. A mismatch would surface as an
                // invalid cast when a channel result is read. The attribute provider factory finds
                // the constructor by this same type list, public or non-public.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult((string)args[0], (string)args[1], (string)args[2], (string)args[3], (global::ZallaRen.Common.Entities.MetaAttributeCollection)args[4], (global::ZallaRen.Common.Entities.Series)args[5], (bool)args[6], (string)args[7]),
                    PropertyMetadataInitializer = _ => ReadOnlyChannelCalculationResultPropInit(options),
                    ConstructorParameterMetadataInitializer = ReadOnlyChannelCalculationResultCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, new global::System.Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection), typeof(global::ZallaRen.Common.Entities.Series), typeof(bool), typeof(string) }, modifiers: null),
                    SerializeHandler = ReadOnlyChannelCalculationResultSerializeHandler,
                };
                // CreateObjectInfo combines the creator, the lazily run property and parameter
                // initializers, and the serialize handler into one metadata object bound to the
                // given options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set whether or not the converter check supplied the metadata, so the channel
            // metadata always names this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
