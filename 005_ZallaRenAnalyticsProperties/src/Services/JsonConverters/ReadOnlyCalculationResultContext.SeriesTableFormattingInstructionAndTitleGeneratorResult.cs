/*
 * Supplies System.Text.Json source-generated metadata to a JsonSerializerContext for the
 * series-table formatting types, so that they can be serialized and deserialized without runtime
 * reflection over their members. For each type, a Create_ method builds a JsonTypeInfo from a
 * values object. That object links a constructor-argument factory, a property-metadata
 * initializer, a constructor-parameter table and a direct serialize handler. The public properties
 * cache each JsonTypeInfo on first access by asking Options for it. Deserialization builds objects
 * only through parameterized constructors, so each parameter table's positions must line up with
 * the indexes that its creator lambda reads.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// Describes the four constructor parameters of SeriesTableFormattingInstruction, in order.
        /// Each Position is the slot that its bound JSON value fills in the argument array, so
        /// these must follow the constructor's own parameter order. The two index parameters are
        /// the only ones marked nullable, which reflects their int? type.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] SeriesTableFormattingInstructionCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                // The name is what an incoming JSON property is matched against to fill position
                // 0. Renaming the constructor parameter without updating this entry would stop
                // titleResult from binding.
                Name = "titleResult",
                ParameterType = typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new()
            {
                Name = "suggestedStartIndex",
                ParameterType = typeof(int?),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = true
            },
            new()
            {
                Name = "suggestedEndIndex",
                ParameterType = typeof(int?),
                Position = 2,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = true
            },
            new()
            {
                Name = "seriesFormats",
                ParameterType = typeof(IReadOnlyCollection<Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>),
                Position = 3,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        };

        /// <summary>Type metadata for <see cref="Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult"/>.</summary>
        public JsonTypeInfo<Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult> SeriesTitleGeneratorResult => _SeriesTitleGeneratorResult ??= (JsonTypeInfo<Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult>)Options.GetTypeInfo(typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult));

        /// <summary>
        /// Builds the metadata for SeriesTitleGeneratorResult. If the first call yields no type
        /// info, the object description below is assembled. In both cases the result is stamped
        /// with this context as its resolver before it is returned.
        /// </summary>
        private JsonTypeInfo<Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult> Create_SeriesTitleGeneratorResult(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult>(options, out JsonTypeInfo<Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult> jsonTypeInfo))
            {
                // ObjectCreator is null, so instances come only from the parameterized creator.
                // That creator casts args[0] to string and args[1] to IList<string>, which depends
                // on the positions declared in SeriesTitleGeneratorResultCtorParamInit.
                JsonObjectInfoValues<Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult((string)args[0], (IList<string>)args[1]),
                    PropertyMetadataInitializer = _ => SeriesTitleGeneratorResultPropInit(options),
                    ConstructorParameterMetadataInitializer = SeriesTitleGeneratorResultCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, [typeof(string), typeof(IList<string>)], modifiers: null),
                    SerializeHandler = SeriesTitleGeneratorResultSerializeHandler
                };

                // Creating the info here hands the options both the lazy property initializer and
                // the constructor table, and it clears any number-handling override for this type.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both paths, including the one where the info came from the first
            // call, so every returned instance reports this context as its origin.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Produces exactly two property entries, CommonTitle and UniqueTitles. Their setters throw
        /// because the properties are init-only, so during deserialization values must arrive
        /// through the matching constructor parameters rather than through these setters.
        /// </summary>
        private static JsonPropertyInfo[] SeriesTitleGeneratorResultPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

            JsonPropertyInfoValues<string> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult),
                Converter = null,
                Getter = static obj => ((Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult)obj).CommonTitle,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CommonTitle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult).GetProperty("CommonTitle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<Type>(), modifiers: null)
            };
            // The entry is created against the same options that were passed to Create_, so
            // converter lookups for string go through those options.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Both flags declare CommonTitle non-nullable for reading and for writing. The same
            // pattern is repeated for UniqueTitles below.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // The property type is IList<string>, which must agree with the getter's return type
            // and with the returnType in the attribute lookup. Otherwise the reflection lookup
            // finds no property.
            JsonPropertyInfoValues<IList<string>> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult),
                Converter = null,
                Getter = static obj => ((Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult)obj).UniqueTitles,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UniqueTitles",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult).GetProperty("UniqueTitles", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(IList<string>), types: global::System.Array.Empty<Type>(), modifiers: null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a SeriesTitleGeneratorResult directly to the writer instead of walking the
        /// property metadata. For example, a value with CommonTitle "Sales" and two unique titles
        /// becomes one JSON object holding a string member followed by a two-element array.
        /// </summary>
        private void SeriesTitleGeneratorResultSerializeHandler(Utf8JsonWriter writer, Analyses.SeriesTable.SeriesTableFormattingInstruction.SeriesTitleGeneratorResult? value)
        {
            // A null reference is written as a JSON null literal and no object is opened, so no
            // start/end pair is left unbalanced.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_CommonTitle, value.CommonTitle);
            // The property name is written on its own here because the list's value is produced by
            // a separate handler, which writes directly after the name.
            writer.WritePropertyName(PropName_UniqueTitles);
            IListStringSerializeHandler(writer, value.UniqueTitles);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Names and positions mirror the two properties. CommonTitle is at 0 and UniqueTitles is
        /// at 1, matching args[0] and args[1] in the creator lambda above. Swapping them would make
        /// the string cast fail.
        /// </summary>
        private static JsonParameterInfoValues[] SeriesTitleGeneratorResultCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "CommonTitle",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new()
            {
                Name = "UniqueTitles",
                ParameterType = typeof(IList<string>),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        };

        /// <summary>Type metadata for <see cref="Analyses.SeriesTable.SingleSeriesTableFormatSuggestion"/>.</summary>
        public JsonTypeInfo<Analyses.SeriesTable.SingleSeriesTableFormatSuggestion> SingleSeriesTableFormatSuggestion => _SingleSeriesTableFormatSuggestion ??= (JsonTypeInfo<Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>)Options.GetTypeInfo(typeof(Analyses.SeriesTable.SingleSeriesTableFormatSuggestion));

        /// <summary>
        /// Follows the same construction path as Create_SeriesTitleGeneratorResult, this time for a
        /// three-argument constructor that takes a string and two ints.
        /// </summary>
        private JsonTypeInfo<Analyses.SeriesTable.SingleSeriesTableFormatSuggestion> Create_SingleSeriesTableFormatSuggestion(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>(options, out JsonTypeInfo<Analyses.SeriesTable.SingleSeriesTableFormatSuggestion> jsonTypeInfo))
            {
                JsonObjectInfoValues<Analyses.SeriesTable.SingleSeriesTableFormatSuggestion> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new Analyses.SeriesTable.SingleSeriesTableFormatSuggestion((string)args[0], (int)args[1], (int)args[2]),
                    PropertyMetadataInitializer = _ => SingleSeriesTableFormatSuggestionPropInit(options),
                    ConstructorParameterMetadataInitializer = SingleSeriesTableFormatSuggestionCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(Analyses.SeriesTable.SingleSeriesTableFormatSuggestion).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, [typeof(string), typeof(int), typeof(int)], modifiers: null),
                    SerializeHandler = SingleSeriesTableFormatSuggestionSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // As in the other Create_ method, the resolver is assigned after the branch, so it is
            // set whichever way the type info was obtained.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
