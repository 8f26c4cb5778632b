/*
 * Describes to System.Text.Json how to read and write PointInTimeRestriction, the two RateOfChange
 * enums and RateOfChangeMethodRestriction. PointInTimeRestrictionPropInit lists every property the
 * serializer knows on a PointInTimeRestriction. PointInTimeRestrictionSerializeHandler is a
 * hand-written writer that emits the serialized subset in a fixed order. The public type-info
 * properties fetch their JsonTypeInfo from Options on first access and cache it in a backing
 * field. The Create_ methods let a converter registered at runtime win, and otherwise build an
 * enum value info or an object info whose property list and writer come from the methods here.
 */
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    using System;
    using System.CodeDom.Compiler;
    using System.Globalization;
    using System.Reflection;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    using Analyses = ZallaRen.AnalyticsProperties.Analyses;
    using PointInTime = ZallaRen.Common.Entities.PointInTime;
    using SeriesCalendar = ZallaRen.Common.Entities.SeriesCalendar;
    using SeriesCalendarFrequency = ZallaRen.Common.Entities.SeriesCalendarFrequency;

    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property metadata for PointInTimeRestriction, used when the serializer reads
        /// JSON or writes without the fast path. Slots 0, 1, 6, 7 and 8 carry getters and setters
        /// and are serialized. Slots 2 through 5 are kept only so the serializer knows those
        /// members exist and must skip them. Changing the order or count here does not change
        /// PointInTimeRestrictionSerializeHandler, so the two must be edited together.
        /// </summary>
        private static JsonPropertyInfo[] PointInTimeRestrictionPropInit(JsonSerializerOptions options)
        {
            // Nine slots: Min, Max, four ignored members, Frequency, Calendar and Enabled.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[9];
            // Min is read and written through the typed PointInTime accessors. PropertyName "Min"
            // with a null JsonPropertyName means the JSON name follows the options' naming policy.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<PointInTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.PointInTimeRestriction),
                Converter = null,
                Getter = static obj => ((Analyses.PointInTimeRestriction)obj).Min,
                Setter = static (obj, value) => ((Analyses.PointInTimeRestriction)obj).Min = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Min",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.PointInTimeRestriction).GetProperty("Min", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(PointInTime), Type.EmptyTypes, null),
            });
            // Records that Min is declared non-nullable for both get and set, so nullability
            // handling in the options treats it as required to hold a value.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            // Max mirrors Min: same PointInTime type, same accessors pattern and same non-nullable
            // flags.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<PointInTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.PointInTimeRestriction),
                Converter = null,
                Getter = static obj => ((Analyses.PointInTimeRestriction)obj).Max,
                Setter = static (obj, value) => ((Analyses.PointInTimeRestriction)obj).Max = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Max",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.PointInTimeRestriction).GetProperty("Max", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(PointInTime), Type.EmptyTypes, null),
            });
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;
            // IntMin is marked JsonIgnoreCondition.Always, so it is never written or read. Getter
            // and Setter can therefore stay null. The entry still resolves the member by
            // reflection for attribute lookup.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.PointInTimeRestriction),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IntMin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.PointInTimeRestriction).GetProperty("IntMin", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Type.EmptyTypes, null),
            });
            // IntMax is ignored in the same way as IntMin.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.PointInTimeRestriction),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IntMax",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.PointInTimeRestriction).GetProperty("IntMax", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Type.EmptyTypes, null),
            });
            // DateMin is a DateTime member that is always ignored, so no accessor is supplied.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.PointInTimeRestriction),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DateMin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.PointInTimeRestriction).GetProperty("DateMin", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(DateTime), Type.EmptyTypes, null),
            });
            // DateMax is ignored like DateMin. Of the four ignored members, none appears in the
            // fast-path writer below.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.PointInTimeRestriction),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DateMax",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.PointInTimeRestriction).GetProperty("DateMax", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(DateTime), Type.EmptyTypes, null),
            });
            // Frequency is serialized with the type info resolved for SeriesCalendarFrequency,
            // because Converter is null here.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<SeriesCalendarFrequency>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.PointInTimeRestriction),
                Converter = null,
                Getter = static obj => ((Analyses.PointInTimeRestriction)obj).Frequency,
                Setter = static (obj, value) => ((Analyses.PointInTimeRestriction)obj).Frequency = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Frequency",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.PointInTimeRestriction).GetProperty("Frequency", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(SeriesCalendarFrequency), Type.EmptyTypes, null),
            });
            // Calendar is a SeriesCalendar value written through SeriesCalendarSerializeHandler on
            // the fast path.
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<SeriesCalendar>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.PointInTimeRestriction),
                Converter = null,
                Getter = static obj => ((Analyses.PointInTimeRestriction)obj).Calendar,
                Setter = static (obj, value) => ((Analyses.PointInTimeRestriction)obj).Calendar = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Calendar",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.PointInTimeRestriction).GetProperty("Calendar", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(SeriesCalendar), Type.EmptyTypes, null),
            });
            // Enabled is declared on VariableRestriction, not on PointInTimeRestriction. The
            // getter and setter cast the object to VariableRestriction, and the reflection lookup
            // searches that type.
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Analyses.VariableRestriction),
                Converter = null,
                Getter = static obj => ((Analyses.VariableRestriction)obj).Enabled,
                Setter = static (obj, value) => ((Analyses.VariableRestriction)obj).Enabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Analyses.VariableRestriction).GetProperty("Enabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Type.EmptyTypes, null),
            });
            return properties;
        }

        /// <summary>
        /// Writes a PointInTimeRestriction directly, without the per-property metadata above. The
        /// output is Min, Max, Frequency, Calendar, Enabled, always in that order, and the four
        /// ignored members are never emitted. For example, a restriction with Enabled set to false
        /// ends with "Enabled": false before the closing brace.
        /// </summary>
        private void PointInTimeRestrictionSerializeHandler(Utf8JsonWriter writer, Analyses.PointInTimeRestriction value)
        {
            // A null restriction becomes a JSON null literal rather than an empty object. The
            // return keeps the member accesses below from running on null.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // PropName_Min and the other PropName_ fields hold the property names written to the
            // output.
            writer.WritePropertyName(PropName_Min);
            // Min and Max are nested objects written by PointInTimeSerializeHandler, so their
            // layout is decided there.
            PointInTimeSerializeHandler(writer, value.Min);
            writer.WritePropertyName(PropName_Max);
            PointInTimeSerializeHandler(writer, value.Max);
            writer.WritePropertyName(PropName_Frequency);
            // Frequency goes through JsonSerializer with the SeriesCalendarFrequency type info, so
            // any converter that type info carries applies here too.
            JsonSerializer.Serialize(writer, value.Frequency, SeriesCalendarFrequency);
            writer.WritePropertyName(PropName_Calendar);
            SeriesCalendarSerializeHandler(writer, value.Calendar);
            // WriteBoolean emits the name and the value in one call. The cast reaches the Enabled
            // member declared on VariableRestriction.
            writer.WriteBoolean(PropName_Enabled, ((Analyses.VariableRestriction)value).Enabled);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Returns the cached type info for RateOfChangeMethod. On first access it asks Options for
        /// it and stores the cast result.
        /// </summary>
        public JsonTypeInfo<Analyses.RateOfChange.RateOfChangeMethod> RateOfChangeMethod
        {
            get
            {
                // If two threads read this at once, both may call GetTypeInfo and the later
                // assignment stays. Each caller still gets a usable type info.
                return this._RateOfChangeMethod ?? (this._RateOfChangeMethod = (JsonTypeInfo<Analyses.RateOfChange.RateOfChangeMethod>)Options.GetTypeInfo(typeof(Analyses.RateOfChange.RateOfChangeMethod)));
            }
        }

        /// <summary>
        /// Builds the type info for the RateOfChangeMethod enum. A converter found in the options
        /// at runtime takes precedence. Otherwise the library's enum converter is used, whose
        /// number-or-string format depends on the options.
        /// </summary>
        private JsonTypeInfo<Analyses.RateOfChange.RateOfChangeMethod> Create_RateOfChangeMethod(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Analyses.RateOfChange.RateOfChangeMethod>(options, out JsonTypeInfo<Analyses.RateOfChange.RateOfChangeMethod> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Analyses.RateOfChange.RateOfChangeMethod>(options, JsonMetadataServices.GetEnumConverter<Analyses.RateOfChange.RateOfChangeMethod>(options));
            }
            // Marks this context as the resolver that produced the type info. This happens on both
            // branches, including the runtime-converter one.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Cached accessor for RateOfChangeMode, following the same lazy pattern as
        /// RateOfChangeMethod.
        /// </summary>
        public JsonTypeInfo<Analyses.RateOfChange.RateOfChangeMode> RateOfChangeMode
        {
            get
            {
                return this._RateOfChangeMode ?? (this._RateOfChangeMode = (JsonTypeInfo<Analyses.RateOfChange.RateOfChangeMode>)Options.GetTypeInfo(typeof(Analyses.RateOfChange.RateOfChangeMode)));
            }
        }

        /// <summary>
        /// Same two-step choice as Create_RateOfChangeMethod: a runtime custom converter first,
        /// then the default enum converter for RateOfChangeMode.
        /// </summary>
        private JsonTypeInfo<Analyses.RateOfChange.RateOfChangeMode> Create_RateOfChangeMode(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Analyses.RateOfChange.RateOfChangeMode>(options, out JsonTypeInfo<Analyses.RateOfChange.RateOfChangeMode> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Analyses.RateOfChange.RateOfChangeMode>(options, JsonMetadataServices.GetEnumConverter<Analyses.RateOfChange.RateOfChangeMode>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Cached accessor for the RateOfChangeMethodRestriction type info, filled on first read
        /// from Options.
        /// </summary>
        public JsonTypeInfo<Analyses.RateOfChangeMethodRestriction> RateOfChangeMethodRestriction
        {
            get
            {
                return this._RateOfChangeMethodRestriction ?? (this._RateOfChangeMethodRestriction = (JsonTypeInfo<Analyses.RateOfChangeMethodRestriction>)Options.GetTypeInfo(typeof(Analyses.RateOfChangeMethodRestriction)));
            }
        }

        /// <summary>
        /// Builds object metadata for RateOfChangeMethodRestriction unless a runtime custom
        /// converter for it is found in the options.
        /// </summary>
        private JsonTypeInfo<Analyses.RateOfChangeMethodRestriction> Create_RateOfChangeMethodRestriction(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Analyses.RateOfChangeMethodRestriction>(options, out JsonTypeInfo<Analyses.RateOfChangeMethodRestriction> jsonTypeInfo))
            {
                // Instances are created through the public parameterless constructor, so
                // deserialization fills properties after construction. The property list is built
                // lazily by RateOfChangeMethodRestrictionPropInit using the captured options.
                // Writes can use RateOfChangeMethodRestrictionSerializeHandler.
                JsonObjectInfoValues<Analyses.RateOfChangeMethodRestriction> objectInfo = new JsonObjectInfoValues<Analyses.RateOfChangeMethodRestriction>
                {
                    ObjectCreator = static () => new Analyses.RateOfChangeMethodRestriction(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => RateOfChangeMethodRestrictionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(Analyses.RateOfChangeMethodRestriction).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null),
                    SerializeHandler = RateOfChangeMethodRestrictionSerializeHandler
                };
                // CreateObjectInfo combines the creator, property initializer and fast-path writer
                // into one typed JsonTypeInfo.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Analyses.RateOfChangeMethodRestriction>(options, objectInfo);
                // No type-level number handling is set, so the options' setting applies to this
                // type.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
