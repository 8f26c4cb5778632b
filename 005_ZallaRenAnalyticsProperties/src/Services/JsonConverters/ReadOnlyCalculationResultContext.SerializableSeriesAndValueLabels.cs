/*
 * Provides System.Text.Json metadata and write handlers for series records, value-label records
 * and a docking value description, inside a serializer context that also acts as a type-info
 * resolver. Each public type-info property resolves its metadata once through Options.GetTypeInfo
 * and caches it in a backing field. Each Create_ method builds object metadata only when no
 * runtime custom converter applies, and wires a positional constructor creator, property and
 * constructor-parameter metadata, and a direct write handler. The write handlers emit properties
 * in a fixed order and pass nested values to other handlers or type infos of the same context.
 * Reading builds instances only through the constructor, because the property setters throw.
 */
using System.CodeDom.Compiler;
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
using System;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext, IJsonTypeInfoResolver {

        /// <summary>
        /// Writes one series as a JSON object. Scalar members are written directly, while enum,
        /// meta-attribute and label members are handed to other handlers or metadata of this
        /// context, so their JSON form is decided there.
        /// </summary>
        private void SerializableSeriesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter.SerializableSeries? value)
        {
            // A null series becomes a JSON null. The early return comes before WriteStartObject,
            // so no half-open object is ever left on the writer.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_PrimaryName, value.PrimaryName);
            writer.WriteString(PropName_Observations, value.Observations);
            // The three index and count integers are written as plain JSON numbers in this fixed
            // order, after the three string members.
            writer.WriteNumber(PropName_ObservationsStartIndex, value.ObservationsStartIndex);
            writer.WriteNumber(PropName_ObservationsCount, value.ObservationsCount);
            writer.WriteNumber(PropName_CalendarStartIndex, value.CalendarStartIndex);
            // WriteString with a DateTime writes the date in the ISO 8601 round-trip form, not as
            // a number of ticks.
            writer.WriteString(PropName_StartDate, value.StartDate);
            // The property name is written first because JsonSerializer.Serialize then writes only
            // the value into the open object.
            writer.WritePropertyName(PropName_Frequency);
            // Frequency goes through the general serializer with this context's
            // SeriesCalendarFrequency metadata, so whatever converter that metadata carries
            // decides whether it appears as text or as a number.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Frequency, SeriesCalendarFrequency);
            writer.WritePropertyName(PropName_DayMask);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.DayMask, Weekdays);
            writer.WritePropertyName(PropName_MetaAttributes);
            // Meta attributes are written by a sibling handler instead of the general serializer.
            // Any null handling is that handler's job.
            MetaAttributeCollectionSerializeHandler(writer, value.MetaAttributes);
            writer.WritePropertyName(PropName_Labels);
            // Labels may be null, as its constructor parameter is declared nullable. The
            // value-labels handler is what decides the output in that case.
            ValueLabelsSerializeHandler(writer, value.Labels);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the eleven constructor parameters of the series type for reading. Positions 0
        /// to 10 must follow the constructor's argument order, and none declares a default. Only
        /// PrimaryName and Labels are marked nullable.
        /// </summary>
        private static JsonParameterInfoValues[] SerializableSeriesCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Name",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "PrimaryName",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = true,
            },
            new()
            {
                Name = "Observations",
                ParameterType = typeof(string),
                Position = 2,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "ObservationsStartIndex",
                ParameterType = typeof(int),
                Position = 3,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "ObservationsCount",
                ParameterType = typeof(int),
                Position = 4,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "CalendarStartIndex",
                ParameterType = typeof(int),
                Position = 5,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "StartDate",
                ParameterType = typeof(global::System.DateTime),
                Position = 6,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "Frequency",
                ParameterType = typeof(global::ZallaRen.Common.Entities.SeriesCalendarFrequency),
                Position = 7,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "DayMask",
                ParameterType = typeof(global::ZallaRen.Common.Entities.Weekdays),
                Position = 8,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "MetaAttributes",
                ParameterType = typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection),
                Position = 9,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "Labels",
                ParameterType = typeof(global::ZallaRen.Common.Entities.ValueLabels),
                Position = 10,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = true,
            },
        };

        /// <summary>
        /// Lazy cache: the first access asks Options.GetTypeInfo, which comes back into this
        /// resolver and ends up at Create_SerializableValueLabels. Later accesses return the stored
        /// instance without resolving again.
        /// </summary>
        public JsonTypeInfo<ValueLabelsJsonConverter.SerializableValueLabels> SerializableValueLabels => _SerializableValueLabels ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels));

        /// <summary>
        /// Builds the metadata for the value-labels record, which pairs an integer start index with
        /// an array of meta-attribute collections.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels> Create_SerializableValueLabels(JsonSerializerOptions options)
        {
            // When the options hold a converter for this type that applies at runtime, that
            // converter's type info is used as it is and none of the object metadata below is
            // built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels> jsonTypeInfo))
            {
                // ObjectCreator is null, so a new instance is always made by the parameterized
                // creator. It casts args[0] to int and args[1] to the array by position, which
                // must line up with SerializableValueLabelsCtorParamInit.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels((int)args[0], (global::ZallaRen.Common.Entities.MetaAttributeCollection[])args[1]),
                    PropertyMetadataInitializer = _ => SerializableValueLabelsPropInit(options),
                    ConstructorParameterMetadataInitializer = SerializableValueLabelsCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, new global::System.Type[] { typeof(int), typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection[]) }, modifiers: null),
                    SerializeHandler = SerializableValueLabelsSerializeHandler
                };

                // Combines the creator, property metadata, parameter metadata and write handler
                // into a single typed object info bound to these options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels>(options, objectInfo);
                // A null NumberHandling leaves number reading and writing to whatever the options
                // specify for this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so even a converter-backed type info reports this context as
            // the resolver it came from.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Builds the two property entries for StartIndex and Labels. The getters read the values
        /// for writing. The setters always throw, so values read from JSON reach an instance only
        /// through the constructor arguments.
        /// </summary>
        private static JsonPropertyInfo[] SerializableValueLabelsPropInit(JsonSerializerOptions options)
        {
            // The array size must equal the number of entries filled below, index 0 for StartIndex
            // and index 1 for Labels.
            var properties = new JsonPropertyInfo[2];

            // StartIndex uses no custom converter and no JSON name override, so its JSON name
            // comes from the property name combined with the options' naming policy.
            JsonPropertyInfoValues<int> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels)obj).StartIndex,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StartIndex",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels).GetProperty("StartIndex", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            // Turns the description into a live property info for these options. It is created
            // eagerly here, not on first use.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);


            // Labels is an array of meta-attribute collections, and it likewise takes its JSON
            // name from the property name and the options' naming policy.
            JsonPropertyInfoValues<global::ZallaRen.Common.Entities.MetaAttributeCollection[]> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels)obj).Labels,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Labels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels).GetProperty("Labels", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection[]), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Both directions are declared non-nullable, which matches IsNullable false on its
            // constructor parameter. When the options enforce nullable annotations, a null Labels
            // is rejected rather than accepted.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }
        /// <summary>
        /// Writes a value-labels record as an object holding StartIndex and then Labels. A null
        /// record becomes a JSON null.
        /// </summary>
        private void SerializableValueLabelsSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels? value)
        {
            // The null check has to come first, because value.StartIndex below would otherwise be
            // read from a null reference.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // StartIndex is written as a JSON number. For example, a start index of 3 gives a
            // StartIndex entry of 3, with the exact key depending on PropName_StartIndex.
            writer.WriteNumber(PropName_StartIndex, value.StartIndex);
            writer.WritePropertyName(PropName_Labels);
            // The array is written by the array handler, which is in turn expected to write each
            // collection through the collection handler.
            MetaAttributeCollectionArraySerializeHandler(writer, value.Labels);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Parameter metadata for the value-labels constructor. Positions 0 and 1 map to args[0]
        /// and args[1] in the creator above, and neither one is nullable.
        /// </summary>
        private static JsonParameterInfoValues[] SerializableValueLabelsCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = "StartIndex",
                ParameterType = typeof(int),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "Labels",
                ParameterType = typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection[]),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
        };

        /// <summary>
        /// Same lazy caching as SerializableValueLabels, here for the value description that is
        /// closed over the docking type.
        /// </summary>
        public JsonTypeInfo<ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>> ValueDescriptionDocking => _ValueDescriptionDocking ??= (JsonTypeInfo<ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>>)Options.GetTypeInfo(typeof(ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>));

        /// <summary>
        /// Follows the same build pattern as Create_SerializableValueLabels, but with a
        /// three-argument constructor.
        /// </summary>
        private JsonTypeInfo<ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>> Create_ValueDescriptionDocking(JsonSerializerOptions options)
        {
            // A converter registered at runtime for this closed generic type takes precedence, and
            // the object metadata is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>>(options, out JsonTypeInfo<ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>> jsonTypeInfo))
            {
                // The creator casts args[0] to the docking type and args[1] and args[2] to string.
                // Their order must match the constructor metadata that
                // ValueDescriptionDockingCtorParamInit returns.
                JsonObjectInfoValues<ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>((global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking)args[0], (string)args[1], (string)args[2]),
                    PropertyMetadataInitializer = _ => ValueDescriptionDockingPropInit(options),
                    ConstructorParameterMetadataInitializer = ValueDescriptionDockingCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, new global::System.Type[] { typeof(global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking), typeof(string), typeof(string) }, modifiers: null),
                    SerializeHandler = ValueDescriptionDockingSerializeHandler
                };

                // Builds the typed object info for these options from the creator, metadata
                // callbacks and write handler listed above.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ValueDescription<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>>(options, objectInfo);
                // A null NumberHandling lets the options' number setting apply to this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // The resolver is recorded on every path before the info is returned to GetTypeInfo
            // and cached.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
