/*
 * Supplies System.Text.Json metadata and direct writers for Series and its SeriesCalendar inside a
 * partial JsonSerializerContext. The two property-init methods build ordered arrays of read-only
 * property descriptors that the metadata-driven serializer uses. The two serialize handlers write
 * the same properties straight to a Utf8JsonWriter, handing nested values to other handlers of the
 * context. SeriesCalendar and SeriesCalendarFrequency type info is resolved lazily through Options
 * and cached in fields, and Create_SeriesCalendar builds the SeriesCalendar metadata when a custom
 * converter does not take over.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the seven property descriptors for Series in the order they appear in metadata.
        /// Each descriptor has a null Setter, so this metadata can read these properties but never
        /// assign them. Each descriptor pairs a static getter cast with a reflection lookup that
        /// runs only when attribute data is requested.
        /// </summary>
        private static JsonPropertyInfo[] SeriesPropInit(JsonSerializerOptions options)
        {
            // The array length must equal the number of descriptors filled in below; an unfilled
            // slot would stay null in the returned array.
            var properties = new JsonPropertyInfo[7];
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Series),
                Converter = null,
                Getter = static obj => ((Series)obj).Name,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Series).GetProperty("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null)
            };
            // CreatePropertyInfo binds the descriptor to these options, so converters and naming
            // policies configured there apply to the property.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Declares that the Name getter does not return null; the serializer can enforce this
            // when the options ask it to respect nullable annotations.
            properties[0].IsGetNullable = false;
            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Series),
                Converter = null,
                Getter = static obj => ((Series)obj).PrimaryName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PrimaryName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Series).GetProperty("PrimaryName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null)
            };
            // Unlike Name and EntityType, PrimaryName is left nullable, so a null value is written
            // without a nullability check.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Series),
                Converter = null,
                Getter = static obj => ((Series)obj).EntityType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EntityType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Series).GetProperty("EntityType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null)
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            properties[2].IsGetNullable = false;
            // The element layout of Observations comes from the type info that the options resolve
            // for ObservationValueCollection, not from this method.
            var info3 = new JsonPropertyInfoValues<ObservationValueCollection>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Series),
                Converter = null,
                Getter = static obj => ((Series)obj).Observations,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Observations",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Series).GetProperty("Observations", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(ObservationValueCollection), Type.EmptyTypes, null)
            };
            // Marked non-nullable, like Calendar and MetaAttributes below.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            properties[3].IsGetNullable = false;
            var info4 = new JsonPropertyInfoValues<SeriesCalendar>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Series),
                Converter = null,
                Getter = static obj => ((Series)obj).Calendar,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Calendar",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Series).GetProperty("Calendar", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(SeriesCalendar), Type.EmptyTypes, null)
            };
            // Calendar metadata links to the SeriesCalendar descriptors built by
            // SeriesCalendarPropInit.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            properties[4].IsGetNullable = false;
            var info5 = new JsonPropertyInfoValues<MetaAttributeCollection>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Series),
                Converter = null,
                Getter = static obj => ((Series)obj).MetaAttributes,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MetaAttributes",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Series).GetProperty("MetaAttributes", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(MetaAttributeCollection), Type.EmptyTypes, null)
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            properties[5].IsGetNullable = false;
            var info6 = new JsonPropertyInfoValues<ValueLabels>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Series),
                Converter = null,
                Getter = static obj => ((Series)obj).Labels,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Labels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Series).GetProperty("Labels", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(ValueLabels), Type.EmptyTypes, null)
            };
            // Labels is the second property left nullable; with PrimaryName, it is one of two of
            // the seven.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            return properties;
        }

        /// <summary>
        /// Direct writer for Series, used as the SerializeHandler fast path, so its property order
        /// matches SeriesPropInit. A null Series becomes a JSON null instead of an object. A
        /// non-null Series yields an object with Name, PrimaryName and EntityType as strings,
        /// followed by Observations, Calendar, MetaAttributes and Labels as nested values.
        /// </summary>
        private void SeriesSerializeHandler(Utf8JsonWriter writer, Series? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // WriteString writes a JSON null when the string value is null, so a null string
            // property gives "Name": null and not an error.
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_PrimaryName, value.PrimaryName);
            writer.WriteString(PropName_EntityType, value.EntityType);
            // The property name is written first, and the next handler must then write exactly one
            // value; otherwise the writer would be left with a name and no value.
            writer.WritePropertyName(PropName_Observations);
            ObservationValueCollectionSerializeHandler(writer, value.Observations);
            writer.WritePropertyName(PropName_Calendar);
            // SeriesCalendarSerializeHandler writes null itself for a missing calendar, so no null
            // check is needed here.
            SeriesCalendarSerializeHandler(writer, value.Calendar);
            writer.WritePropertyName(PropName_MetaAttributes);
            MetaAttributeCollectionSerializeHandler(writer, value.MetaAttributes);
            writer.WritePropertyName(PropName_Labels);
            ValueLabelsSerializeHandler(writer, value.Labels);
            // Closes the object opened above; every path that reaches here has written all seven
            // properties.
            writer.WriteEndObject();
        }
        /// <summary>
        /// Resolving through Options instead of calling Create_SeriesCalendar directly lets any
        /// resolver or converter configured in the options take part. The ??= caches the first
        /// result in the field, and the cast assumes the options return metadata for
        /// SeriesCalendar.
        /// </summary>
        public JsonTypeInfo<SeriesCalendar> SeriesCalendar => _SeriesCalendar ??= (JsonTypeInfo<SeriesCalendar>)Options.GetTypeInfo(typeof(SeriesCalendar));
        /// <summary>
        /// Builds the SeriesCalendar metadata unless the options supply a custom converter for the
        /// type, in which case that converter's type info is used as is.
        /// </summary>
        private JsonTypeInfo<SeriesCalendar> Create_SeriesCalendar(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<SeriesCalendar>(options, out JsonTypeInfo<SeriesCalendar> jsonTypeInfo))
            {
                // ObjectCreator and the constructor initializers are null, so this metadata gives
                // no way to construct a SeriesCalendar; it only describes how to read one.
                var objectInfo = new JsonObjectInfoValues<SeriesCalendar>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SeriesCalendarPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = SeriesCalendarSerializeHandler
                };
                // Property descriptors are created later, through the lambda above, which captures
                // these same options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SeriesCalendar>(options, objectInfo);
                // A null NumberHandling leaves number handling to what the options and property
                // settings provide.
                jsonTypeInfo.NumberHandling = null;
            }
            // Set on both branches so the type info, including one from a custom converter, is
            // tied to this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Builds seven descriptors: the first five read SeriesCalendar properties, and the last
        /// two, Frequency and DayMask, are declared on GenesisCalendar. Their getters cast the
        /// instance to GenesisCalendar, so they work only when the calendar object is a
        /// GenesisCalendar.
        /// </summary>
        private static JsonPropertyInfo[] SeriesCalendarPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[7];
            // A DateTime property with no converter set, so it uses the DateTime converter that
            // the options resolve.
            var info0 = new JsonPropertyInfoValues<DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SeriesCalendar),
                Converter = null,
                Getter = static obj => ((SeriesCalendar)obj).StartDate,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StartDate",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SeriesCalendar).GetProperty("StartDate", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(DateTime), Type.EmptyTypes, null)
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // StartIndex and Count are plain ints and, as value types, carry no nullability flag.
            var info1 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SeriesCalendar),
                Converter = null,
                Getter = static obj => ((SeriesCalendar)obj).StartIndex,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StartIndex",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SeriesCalendar).GetProperty("StartIndex", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Type.EmptyTypes, null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            var info2 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SeriesCalendar),
                Converter = null,
                Getter = static obj => ((SeriesCalendar)obj).Count,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Count",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SeriesCalendar).GetProperty("Count", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Type.EmptyTypes, null)
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // ValidIndexRange is a reference-type pair of ints, and it is marked non-nullable
            // below.
            var info3 = new JsonPropertyInfoValues<Tuple<int, int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SeriesCalendar),
                Converter = null,
                Getter = static obj => ((SeriesCalendar)obj).ValidIndexRange,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ValidIndexRange",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SeriesCalendar).GetProperty("ValidIndexRange", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Tuple<int, int>), Type.EmptyTypes, null)
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            properties[3].IsGetNullable = false;
            var info4 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SeriesCalendar),
                Converter = null,
                Getter = static obj => ((SeriesCalendar)obj).IsAnyTimeSkipped,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsAnyTimeSkipped",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SeriesCalendar).GetProperty("IsAnyTimeSkipped", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Type.EmptyTypes, null)
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            // DeclaringType and the reflection lookup both name GenesisCalendar, so attribute
            // lookup looks for Frequency on that type and not on SeriesCalendar.
            var info5 = new JsonPropertyInfoValues<SeriesCalendarFrequency>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GenesisCalendar),
                Converter = null,
                Getter = static obj => ((GenesisCalendar)obj).Frequency,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Frequency",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(GenesisCalendar).GetProperty("Frequency", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(SeriesCalendarFrequency), Type.EmptyTypes, null)
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            // DayMask is described the same way as Frequency, with the same GenesisCalendar cast
            // in its getter.
            var info6 = new JsonPropertyInfoValues<Weekdays>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GenesisCalendar),
                Converter = null,
                Getter = static obj => ((GenesisCalendar)obj).DayMask,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DayMask",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(GenesisCalendar).GetProperty("DayMask", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Weekdays), Type.EmptyTypes, null)
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            return properties;
        }

        /// <summary>
        /// Direct writer for SeriesCalendar that follows the order of SeriesCalendarPropInit. A
        /// null calendar becomes a JSON null.
        /// </summary>
        private void SeriesCalendarSerializeHandler(Utf8JsonWriter writer, SeriesCalendar? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The DateTime overload of WriteString writes an ISO 8601 round-trip text value.
            writer.WriteString(PropName_StartDate, value.StartDate);
            // StartIndex and Count go out as JSON numbers; for example, StartIndex 0 and Count 12
            // give "StartIndex": 0, "Count": 12.
            writer.WriteNumber(PropName_StartIndex, value.StartIndex);
            writer.WriteNumber(PropName_Count, value.Count);
            writer.WritePropertyName(PropName_ValidIndexRange);
            // The tuple is written by its own handler, which must write exactly one value after
            // the property name.
            TupleInt32Int32SerializeHandler(writer, value.ValidIndexRange);
            writer.WriteBoolean(PropName_IsAnyTimeSkipped, value.IsAnyTimeSkipped);
            writer.WritePropertyName(PropName_Frequency);
            // Frequency and DayMask go through JsonSerializer.Serialize with this context's type
            // info rather than a direct handler, so whatever converter that metadata carries
            // decides how the value is written. Both casts require the value to be a
            // GenesisCalendar.
            JsonSerializer.Serialize(writer, ((GenesisCalendar)value).Frequency, SeriesCalendarFrequency);
            writer.WritePropertyName(PropName_DayMask);
            JsonSerializer.Serialize(writer, ((GenesisCalendar)value).DayMask, Weekdays);
            // Ends the object after all seven properties have been written in metadata order.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same lazy, cached lookup through Options as the SeriesCalendar property, and it supplies
        /// the type info used for Frequency in the writer above.
        /// </summary>
        public JsonTypeInfo<SeriesCalendarFrequency> SeriesCalendarFrequency => _SeriesCalendarFrequency ??= (JsonTypeInfo<SeriesCalendarFrequency>)Options.GetTypeInfo(typeof(SeriesCalendarFrequency));
    }
}
