/*
 * Builds the System.Text.Json contracts that this serialization context hands out for the
 * PointInTimeRelativeUnit enum, the Series object and the PointInTime object. The public
 * properties fetch a contract once through Options.GetTypeInfo and cache it in a field. Options
 * resolution reaches the Create_ factories, which use a converter registered in the options if
 * there is one and otherwise build the metadata here. PointInTime is described twice:
 * PointInTimePropInit gives its property list for the metadata-driven path, and
 * PointInTimeSerializeHandler writes the same shape directly to a Utf8JsonWriter. The two must
 * agree, and the handler serializes the nested enum through the cached PointInTimeRelativeUnit
 * contract.
 */
#nullable disable annotations // Compiler defaults for nullability for all shimmed types.
#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    public partial class PublishedAssetDtoSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {

        /// Defines the source generated JSON serialization contract metadata for a given type.
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.PointInTimeRelativeUnit> PointInTimeRelativeUnit
        {
            // On first read, the contract is resolved through the options' resolver chain, cast to
            // the generic form and stored in the backing field, so later reads skip resolution; a
            // null field is the only signal that it has not been fetched yet.
            get => _PointInTimeRelativeUnit ?? (_PointInTimeRelativeUnit = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.PointInTimeRelativeUnit>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.PointInTimeRelativeUnit)));
        }

        /// <summary>
        /// Factory for the enum contract, taking the options it is being resolved for.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.PointInTimeRelativeUnit> Create_PointInTimeRelativeUnit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter registered in the options for this enum type takes precedence; only when
            // none applies does the generated default below get built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.PointInTimeRelativeUnit>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.PointInTimeRelativeUnit> jsonTypeInfo))
            {
                // Enum values are treated as a single JSON value, not an object, so a value
                // contract is created and paired with the library's enum converter for these
                // options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Entities.PointInTimeRelativeUnit>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Entities.PointInTimeRelativeUnit>(options));
            }

            // Records this context as the resolver the contract came from, on both branches,
            // including when the contract wraps a runtime custom converter instead of the
            // generated one.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// Defines the source generated JSON serialization contract metadata for a given type.
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.Series> Series
        {
            // Same lazy caching as the enum property: the first access resolves and stores the
            // Series contract, later accesses return the stored instance.
            get => _Series ?? (_Series = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.Series>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.Series)));
        }

        /// <summary>
        /// Factory for the Series object contract, following the same custom-converter-first order
        /// as the enum factory.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.Series> Create_Series(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options carry a converter for Series, that contract is used as is and none of
            // the generated object metadata below applies.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.Series>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.Series> jsonTypeInfo))
            {
                // Object metadata is assembled from delegates rather than reflection, so every
                // member, creator and handler the serializer may use for Series has to be named
                // here.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Common.Entities.Series>(options, new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.Common.Entities.Series>
                {
                    // No parameterless or parameterized creator is supplied, so this contract
                    // gives the serializer no way to construct a Series while reading JSON. The
                    // property list is supplied lazily through SeriesPropInit, and writing can go
                    // through the SeriesSerializeHandler fast path.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SeriesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = SeriesSerializeHandler
                });
                // Null here means Series declares no number handling of its own, so the setting
                // from the options applies to its members.
                jsonTypeInfo.NumberHandling = null;
            }

            // Marks the Series contract as produced by this context, whichever branch created it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns the 15 property descriptors that make up the PointInTime contract. Each entry
        /// pairs the declaring type, the CLR property name, an ignore rule and, where present, a
        /// static getter. The order of the array matches the order PointInTimeSerializeHandler
        /// writes, so metadata-driven and fast-path output list members the same way.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] PointInTimePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Fixed size of 15: indexes 0 to 8 are the nine readable members, and indexes 9 to 14
            // are the six members that are always ignored.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[15];

            // Each readable member follows this pattern: a strongly typed getter that casts the
            // boxed object to PointInTime and no setter. These values can be written to JSON but
            // reading JSON has nothing to assign them through.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                // JsonPropertyName is null, so the JSON name comes from PropertyName combined with
                // any naming policy in the options. AttributeProviderFactory looks up the property
                // by name, return type and empty index-parameter list only when attributes are
                // requested.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.PointInTime)obj).IsEmpty,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsEmpty",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("IsEmpty", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo turns the plain description into a JsonPropertyInfo bound to
            // these options; the same call is repeated for every slot below.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // HasDate follows the same read-only pattern; its getter reads the value straight off
            // the PointInTime instance.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.PointInTime)obj).HasDate,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HasDate",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("HasDate", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // HasMonth, written third by the fast-path handler as well.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.PointInTime)obj).HasMonth,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HasMonth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("HasMonth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // HasYear, at index 3, matching the fourth WriteBoolean call in the handler.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.PointInTime)obj).HasYear,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HasYear",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("HasYear", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // HasPeriod, index 4.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.PointInTime)obj).HasPeriod,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HasPeriod",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("HasPeriod", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // HasIndex, index 5.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.PointInTime)obj).HasIndex,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HasIndex",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("HasIndex", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            // IsRelative, index 6; it is the last boolean before the enum member in both the array
            // and the handler.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.PointInTime)obj).IsRelative,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsRelative",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("IsRelative", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // RelativeUnit is the only non-boolean readable member. Converter is null, so its
            // converter is resolved from the options when the property info is created, which is
            // the enum contract built by Create_PointInTimeRelativeUnit unless the options
            // override it.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.PointInTimeRelativeUnit>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.PointInTime)obj).RelativeUnit,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RelativeUnit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("RelativeUnit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.Common.Entities.PointInTimeRelativeUnit), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 7 keeps RelativeUnit between IsRelative and WorksWithOrdinal, the same position
            // the handler writes it in.
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

            // WorksWithOrdinal, index 8, the last member that appears in JSON output.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.PointInTime)obj).WorksWithOrdinal,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "WorksWithOrdinal",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("WorksWithOrdinal", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

            // From here on, members carry JsonIgnoreCondition.Always and have no getter. They stay
            // in the metadata so the contract still knows about them, but they are never written
            // or read. Date is the DateTime member.
            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Date",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("Date", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.DateTime), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Index 9 is the first of the six ignored slots.
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

            // Day, an int member that is likewise always ignored and has no accessor delegates.
            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Day",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("Day", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info10);

            // Month is always ignored. Only the boolean HasMonth reaches JSON, so a consumer sees
            // whether a month is present but not its value.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Month",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("Month", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info11);

            // Year is always ignored in the same way, with HasYear as its only visible trace.
            var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Year",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("Year", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info12);

            // Period is always ignored; HasPeriod is what gets serialized.
            var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Period",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("Period", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info13);

            // Index is always ignored; HasIndex is serialized in its place.
            var info14 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.PointInTime),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Index",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.PointInTime).GetProperty("Index", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Fills the final slot, so all 15 entries are set before the array is returned.
            properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info14);

            // The returned array becomes the property list of the PointInTime contract, and its
            // order sets the member order on the metadata path.
            return properties;
        }

        /// <summary>
        /// Fast-path writer for PointInTime that emits the nine readable members straight to the
        /// writer without going through property metadata. Any member added to or removed from
        /// PointInTimePropInit has to be mirrored here, or the two paths will produce different
        /// JSON.
        /// </summary>
        private void PointInTimeSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.Common.Entities.PointInTime value)
        {
            // A null instance becomes a JSON null rather than an empty object, and nothing else is
            // written for it.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Opens the object. The six ignored members are simply never written, so for any
            // instance the output has exactly nine members, starting with "IsEmpty" (for example
            // "IsEmpty":false).
            writer.WriteStartObject();
            // Boolean members are written with precomputed property-name fields, so the names are
            // not rebuilt on each call.
            writer.WriteBoolean(PropName_IsEmpty, value.IsEmpty);
            writer.WriteBoolean(PropName_HasDate, value.HasDate);
            writer.WriteBoolean(PropName_HasMonth, value.HasMonth);
            writer.WriteBoolean(PropName_HasYear, value.HasYear);
            writer.WriteBoolean(PropName_HasPeriod, value.HasPeriod);
            writer.WriteBoolean(PropName_HasIndex, value.HasIndex);
            writer.WriteBoolean(PropName_IsRelative, value.IsRelative);
            // The enum cannot be written with a primitive writer call, so the name is written
            // first and the value is handed to the serializer separately.
            writer.WritePropertyName(PropName_RelativeUnit);
            // Serializing through the cached PointInTimeRelativeUnit contract keeps the enum's
            // format the same as on the metadata path, including any custom converter taken from
            // the options.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.RelativeUnit, PointInTimeRelativeUnit);
            // WorksWithOrdinal is written after RelativeUnit, keeping the same order as the
            // descriptor array.
            writer.WriteBoolean(PropName_WorksWithOrdinal, value.WorksWithOrdinal);
            // Closes the object. The writer is left positioned after it, and flushing it is the
            // caller's job.
            writer.WriteEndObject();
        }
    }
}
#pragma warning restore CS0162
#pragma warning restore CS1591
