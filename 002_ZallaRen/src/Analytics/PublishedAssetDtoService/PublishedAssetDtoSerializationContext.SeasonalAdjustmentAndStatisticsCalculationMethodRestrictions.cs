/*
 * Provides System.Text.Json metadata and fast-path writers for two restriction classes and two
 * enums, as one part of a partial resolver context. Each Create_ method checks whether the options
 * carry a converter for the type and uses it; if not, it builds the metadata here. Object types
 * get a parameterless creator, a lazily built property list and a serialize handler. Enums get the
 * library's default enum converter. The public properties cache each resolved JsonTypeInfo in a
 * backing field, and both serialize handlers write only Entries and Enabled, in that order.
 */
#nullable disable annotations
#nullable enable warnings

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the type info for SeasonalAdjustmentMethodRestriction. A converter supplied
        /// through the options wins, and the metadata below is built only when none is found.
        /// Either way the result is stamped with this context as its originating resolver before it
        /// is returned.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction> Create_SeasonalAdjustmentMethodRestriction(JsonSerializerOptions options)
        {
            // When this returns true, jsonTypeInfo already wraps the options' converter, and the
            // object metadata, property list and serialize handler below are never used for this
            // type.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction> jsonTypeInfo))
            {
                // The creator uses the public parameterless constructor, and no
                // parameterized-constructor data is given. Deserialization therefore builds an
                // empty instance first and then assigns only the properties that have setters.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SeasonalAdjustmentMethodRestrictionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, global::System.Array.Empty<Type>(), null),
                    SerializeHandler = SeasonalAdjustmentMethodRestrictionSerializeHandler,
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction>(options, objectInfo);
                // A null number handling means the setting in the options applies to this type
                // unchanged.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is assigned on both paths, including the converter path, so every info returned
            // from here reports this context as its source.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns exactly four property infos in a fixed slot order: Entries, AvailableValues,
        /// Header, Enabled. The DeclaringType values show that the first three come from the
        /// EnumRestriction&lt;SeasonalAdjustmentMethod&gt; base and Enabled from
        /// VariableRestriction. The getters cast obj to those base types.
        /// </summary>
        private static JsonPropertyInfo[] SeasonalAdjustmentMethodRestrictionPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

            // Entries has a getter but no setter, so serialization can read it but deserialization
            // cannot assign a new collection to it.
            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Entries,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Entries",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty("Entries", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>), global::System.Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>>(options, info0);
            // Marks the Entries getter as non-nullable. When the options enforce nullable
            // annotations, a null read here is reported as an error rather than written as JSON
            // null.
            properties[0].IsGetNullable = false;

            // AvailableValues is registered only by name. It is typed as object?, has no getter,
            // setter or attribute provider, and is always ignored, so it never appears in the JSON
            // and is never read from it.
            JsonPropertyInfoValues<object?> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AvailableValues",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<object?>(options, info1);
            properties[1].IsGetNullable = false;

            // Header is also always ignored. Unlike AvailableValues, it keeps a typed string slot
            // and a reflection-based attribute provider, but it has no accessors.
            JsonPropertyInfoValues<string> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Header",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty("Header", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            properties[2].IsGetNullable = false;

            // Enabled is the only one of the four with both a getter and a setter, so it is the
            // only value that metadata-driven deserialization assigns on this type. IsGetNullable
            // is left unset because the bool can never be null.
            JsonPropertyInfoValues<bool> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<Type>(), null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            return properties;
        }

        /// <summary>
        /// Writes a JSON null for a null instance. Otherwise it writes an object with only Entries
        /// and then Enabled; the two always-ignored properties are skipped. For an instance with
        /// Enabled set to true, the output is {"Entries":&lt;nested value&gt;,"Enabled":true}.
        /// </summary>
        private void SeasonalAdjustmentMethodRestrictionSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The name must be written before the nested handler runs, because that handler writes
            // only the value that belongs to this name.
            writer.WritePropertyName(PropName_Entries);
            ObservableNestedItemsEnumEntrySeasonalAdjustmentMethodSerializeHandler(writer, value.Entries);
            // The property names come from precomputed name fields shared across the partial
            // class, so no per-call string encoding happens here.
            writer.WriteBoolean(PropName_Enabled, value.Enabled);

            writer.WriteEndObject();
        }

        /// <summary>
        /// On first access this asks Options to resolve the enum and stores the cast result in the
        /// backing field. Later reads return the cached info. The ??= only stores a value while the
        /// field is null, so a concurrent first read may resolve twice before one result sticks.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType> HPFilterFactorType => _HPFilterFactorType ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType))!;

        /// <summary>
        /// Enums are handled as plain values rather than objects. The library's default enum
        /// converter is used unless the options carry a converter for this enum, such as a
        /// string-based one, which the check below finds first.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType> Create_HPFilterFactorType(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Caches the CalculationMethod enum info in the same lazy way as the HPFilterFactorType
        /// property above.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod> CalculationMethod => _CalculationMethod ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod))!;

        /// <summary>
        /// Mirrors Create_HPFilterFactorType for the Statistics2.CalculationMethod enum. Only an
        /// options-level converter changes how its values are written.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod> Create_CalculationMethod(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Lazily resolves and caches the StatisticsCalculationMethodRestriction info; the first
        /// read goes through Options and later reads return the stored field.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction> StatisticsCalculationMethodRestriction => _StatisticsCalculationMethodRestriction ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction))!;

        /// <summary>
        /// Follows the same steps as Create_SeasonalAdjustmentMethodRestriction, but with
        /// CalculationMethod as the enum argument of the restriction base.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction> Create_StatisticsCalculationMethodRestriction(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => StatisticsCalculationMethodRestrictionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, global::System.Array.Empty<Type>(), null),
                    SerializeHandler = StatisticsCalculationMethodRestrictionSerializeHandler,
                };

                // The resulting info ties together the creator, the lazily built properties and
                // the fast-path handler set above.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Uses the same four slots in the same order as the seasonal-adjustment version. Here the
        /// first three are declared on EnumRestriction&lt;CalculationMethod&gt;, and Enabled again
        /// comes from VariableRestriction.
        /// </summary>
        private static JsonPropertyInfo[] StatisticsCalculationMethodRestrictionPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

            // Entries is again get-only, so deserialization leaves the collection created by the
            // constructor in place rather than replacing it.
            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>>> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)obj).Entries,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Entries",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>).GetProperty("Entries", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>>), global::System.Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>>>(options, info0);
            properties[0].IsGetNullable = false;

            // A name-only placeholder that is always ignored, exactly as AvailableValues is for
            // the seasonal-adjustment restriction.
            JsonPropertyInfoValues<object?> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AvailableValues",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<object?>(options, info1);
            properties[1].IsGetNullable = false;

            // Header is always ignored here too, so it never reaches or comes from the JSON.
            JsonPropertyInfoValues<string> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Header",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>).GetProperty("Header", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            properties[2].IsGetNullable = false;

            // Enabled is read and written through the VariableRestriction cast. It is the only
            // property in this list that deserialization can assign.
            JsonPropertyInfoValues<bool> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<Type>(), null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            return properties;
        }

        /// <summary>
        /// Produces the same layout as the seasonal-adjustment handler: JSON null for a null
        /// instance, otherwise an object with Entries followed by Enabled.
        /// </summary>
        private void StatisticsCalculationMethodRestrictionSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Entries);
            // Delegates the collection to the CalculationMethod-specific nested handler. Passing
            // the seasonal-adjustment one here would not match the element type.
            ObservableNestedItemsEnumEntryCalculationMethodSerializeHandler(writer, value.Entries);
            writer.WriteBoolean(PropName_Enabled, value.Enabled);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily resolves and caches the info for VariableRestriction, the type that declares the
        /// Enabled property shared by both restriction classes above.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction> VariableRestriction => _VariableRestriction ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction))!;
    }
}
#nullable restore
