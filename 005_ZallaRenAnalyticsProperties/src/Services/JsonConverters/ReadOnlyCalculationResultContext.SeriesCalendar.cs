/*
 * Turns Series and SeriesCalendar objects into JSON, and describes SeriesCalendar's readable
 * properties so the serializer options can build type information for it. Series values are
 * written by a direct handler that writes its simple fields itself and hands each nested member to
 * another handler of this partial class in a fixed order. The calendar has two paths: a direct
 * writer, and a seven-entry property list with getters only. Both paths read Frequency and DayMask
 * through a GenesisCalendar cast. The type-info properties are resolved from Options on first use
 * and then cached in backing fields.
 */
#pragma warning disable CS0162, CS1591, CS1573, CS8019
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System;
    using global::System.Buffers;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Reflection;
    using global::System.Runtime.CompilerServices;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::ZallaRen.AnalyticsProperties;
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using global::ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using global::ZallaRen.AnalyticsProperties.Services.JsonConverters;
    using global::ZallaRen.AnalyticsProperties.Variables;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Entities;
    using global::ZallaRen.Common.Translations;
    using global::System.Collections;
    using global::System.Text.Json.Serialization.Metadata;
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes one Series as a JSON object, or the null literal for a null reference. Each
        /// WritePropertyName call is followed by exactly one value from the delegated handler.
        /// Those handlers also write the null literal for null members, so the writer never gets a
        /// property name without a value.
        /// </summary>
        private void SeriesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.Common.Entities.Series value)
        {
            // A null Series gives a bare null with no braces, so callers in an array or property
            // position still get one complete JSON value.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // The three string fields come first, in the order Name, PrimaryName, EntityType. A
            // null string here is written as a JSON null rather than skipped.
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_PrimaryName, value.PrimaryName);
            writer.WriteString(PropName_EntityType, value.EntityType);
            // Nested members follow in the order Observations, Calendar, MetaAttributes, Labels.
            // Moving a WritePropertyName away from the handler call that follows it would leave
            // the writer in an invalid state.
            writer.WritePropertyName(PropName_Observations);
            ObservationValueCollectionSerializeHandler(writer, value.Observations);
            writer.WritePropertyName(PropName_Calendar);
            SeriesCalendarSerializeHandler(writer, value.Calendar);
            writer.WritePropertyName(PropName_MetaAttributes);
            MetaAttributeCollectionSerializeHandler(writer, value.MetaAttributes);
            writer.WritePropertyName(PropName_Labels);
            ValueLabelsSerializeHandler(writer, value.Labels);
            writer.WriteEndObject();
        }

        /// <summary>
        /// On first access, asks Options.GetTypeInfo, which may end up calling
        /// Create_SeriesCalendar, and stores the cast result in _SeriesCalendar. Later reads return
        /// the stored instance without resolving again.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.SeriesCalendar> SeriesCalendar
        {
            get => _SeriesCalendar ?? (_SeriesCalendar = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.SeriesCalendar>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.SeriesCalendar)));
        }

        /// <summary>
        /// Builds the type information for SeriesCalendar from the given options. It is used either
        /// from the helper's result or from object metadata made up of a property initializer and
        /// the direct SerializeHandler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.SeriesCalendar> Create_SeriesCalendar(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the helper returns true, the jsonTypeInfo it outputs is used as it is, and none
            // of the property metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.SeriesCalendar>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.SeriesCalendar> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.Common.Entities.SeriesCalendar> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.Common.Entities.SeriesCalendar>
                {
                    // No object creator, parameterized constructor creator or constructor
                    // parameter metadata is given, so this metadata has no way to make a
                    // SeriesCalendar. PropertyMetadataInitializer defers building the property
                    // list until it is first needed.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SeriesCalendarPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = SeriesCalendarSerializeHandler
                };

                // NumberHandling is set to null so the type uses whatever number handling the
                // options define, with no type-level override.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Common.Entities.SeriesCalendar>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so type info taken from the helper is also tied to this
            // context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns seven getter-only property descriptions, indexed 0 to 6, in the same order as
        /// the fields written by SeriesCalendarSerializeHandler. Every Setter is null, so none of
        /// these properties can be assigned from JSON. JsonPropertyName is null throughout, so each
        /// JSON name comes from PropertyName.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SeriesCalendarPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[7];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.SeriesCalendar),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.SeriesCalendar)obj).StartDate,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StartDate",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.SeriesCalendar).GetProperty("StartDate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTime), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Index 0 is StartDate, typed DateTime. Its AttributeProviderFactory finds the CLR
            // property by name, return type and an empty index list, so attributes are looked up
            // only when something asks for them.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.SeriesCalendar),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.SeriesCalendar)obj).StartIndex,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StartIndex",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.SeriesCalendar).GetProperty("StartIndex", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Index 1 is StartIndex, and index 2 below is Count; both are plain ints.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.SeriesCalendar),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.SeriesCalendar)obj).Count,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Count",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.SeriesCalendar).GetProperty("Count", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

            // ValidIndexRange is a Tuple<int, int>. The getter uses the null-forgiving operator,
            // which matches the non-nullable flag set just below.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Tuple<int, int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.SeriesCalendar),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.SeriesCalendar)obj).ValidIndexRange!,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ValidIndexRange",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.SeriesCalendar).GetProperty("ValidIndexRange", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.Tuple<int, int>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Tuple<int, int>>(options, info3);
            // Marks the getter as not expected to return null. The serializer can enforce this
            // when the options ask it to respect nullable annotations.
            properties[3].IsGetNullable = false;

            // Index 4 is the IsAnyTimeSkipped flag, written as a JSON boolean.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.SeriesCalendar),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.SeriesCalendar)obj).IsAnyTimeSkipped,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsAnyTimeSkipped",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.SeriesCalendar).GetProperty("IsAnyTimeSkipped", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);

            // Frequency and DayMask use GenesisCalendar as their declaring type, so their getters
            // cast the incoming object to GenesisCalendar before reading. The attribute lookup
            // also searches GenesisCalendar.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.GenesisCalendar),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.GenesisCalendar)obj).Frequency!,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Frequency",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.GenesisCalendar).GetProperty("Frequency", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::ZallaRen.Common.Entities.SeriesCalendarFrequency), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>(options, info5);

            // Index 6, DayMask, is typed Weekdays, so how it is written depends on the type info
            // resolved for Weekdays.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.Weekdays>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.GenesisCalendar),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.GenesisCalendar)obj).DayMask,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DayMask",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.GenesisCalendar).GetProperty("DayMask", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::ZallaRen.Common.Entities.Weekdays), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.Weekdays>(options, info6);

            // The array is filled completely before it is returned. Adding a property means
            // growing the size of 7 and appending a new index.
            return properties;
        }

        /// <summary>
        /// Direct path for a SeriesCalendar: writes null for a null reference, otherwise an object
        /// with seven members in the same order as the property list above.
        /// </summary>
        private void SeriesCalendarSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.Common.Entities.SeriesCalendar value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // DateTime values passed to WriteString are formatted in the round-trip ISO 8601 form,
            // so StartDate keeps its Kind offset information.
            writer.WriteString(PropName_StartDate, value.StartDate);
            writer.WriteNumber(PropName_StartIndex, value.StartIndex);
            writer.WriteNumber(PropName_Count, value.Count);
            writer.WritePropertyName(PropName_ValidIndexRange);
            // The tuple is written by its own handler, which defines the JSON shape of the pair.
            TupleInt32Int32SerializeHandler(writer, value.ValidIndexRange);
            writer.WriteBoolean(PropName_IsAnyTimeSkipped, value.IsAnyTimeSkipped);
            writer.WritePropertyName(PropName_Frequency);
            // Frequency is not written directly. It goes through JsonSerializer with the
            // SeriesCalendarFrequency type info property below, which is resolved and cached on
            // first use.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.Common.Entities.GenesisCalendar)value).Frequency!, SeriesCalendarFrequency);
            writer.WritePropertyName(PropName_DayMask);
            // DayMask is written the same way through the Weekdays type info, so any converter
            // that options supply for that type applies here.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.Common.Entities.GenesisCalendar)value).DayMask, Weekdays);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Uses the same cache pattern as SeriesCalendar: Options.GetTypeInfo is called once and
        /// the result is kept in _SeriesCalendarFrequency.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.SeriesCalendarFrequency> SeriesCalendarFrequency
        {
            get => _SeriesCalendarFrequency ?? (_SeriesCalendarFrequency = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.SeriesCalendarFrequency)));
        }
    }
}
