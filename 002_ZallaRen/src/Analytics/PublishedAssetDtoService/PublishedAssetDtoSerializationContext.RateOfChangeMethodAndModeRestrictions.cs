/*
 * Supplies System.Text.Json metadata and write routines for two restriction types over
 * rate-of-change enums and for ReadOnlyCalculationResult, inside a JsonSerializerContext that also
 * resolves type info. Public properties cache a JsonTypeInfo fetched through Options.GetTypeInfo,
 * and the Create_ methods build that info: they first defer to any runtime custom converter in the
 * options, and otherwise describe object construction, the property list and, where present, a
 * direct write routine. Each restriction PropInit method declares four properties, but only
 * Entries and Enabled reach JSON, and the SerializeHandler methods write exactly those two, in
 * that order. ReadOnlyCalculationResult has no direct writer and can only be built through an
 * eleven-argument constructor.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.PublishedAssets;

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    public partial class PublishedAssetDtoSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns the property metadata for RateOfChangeMethodRestriction. The array order is
        /// Entries, AvailableValues, Header, Enabled, and the two ignored entries are kept so the
        /// list still accounts for every public property the type exposes.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] RateOfChangeMethodRestrictionPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array holds exactly four slots, one per declared property. Adding a property
            // means growing this size and filling the new index, or the array is left with a null
            // entry.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

            // Entries is read from the EnumRestriction<RateOfChangeMethod> base that declares it,
            // so the getter casts to that base rather than to the derived restriction type.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>> info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>()
            {
                // Setter is null, so deserialization has no way to assign a new collection to
                // Entries through this entry; only the getter is available.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>)obj).Entries,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Entries",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>).GetProperty("Entries", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>), global::System.Array.Empty<global::System.Type>(), null),
            };
            // The options passed in are the ones that later resolve the converter for the nested
            // collection type, so Entries uses whatever that type is configured with there.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>(options, info0);
            // This marks the getter as non-nullable for nullability checks. It matters only when
            // the options ask for nullable annotations to be respected.
            properties[0].IsGetNullable = false;

            // AvailableValues is typed as object here and has neither getter nor setter. With
            // IgnoreCondition.Always it is listed but never read or written.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object> info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object>()
            {
                // Because no attribute provider is given (the factory below returns null),
                // attribute-based metadata lookups for this property yield nothing.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AvailableValues",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            // Even though it is ignored, the property still gets an entry so that its name is
            // reserved in the property list.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info1);
            // This mirrors the nullability flag set on the other reference-typed properties; with
            // Always ignore it has no effect on output.
            properties[1].IsGetNullable = false;

            // Header is a string property on the enum restriction base that is always ignored. Its
            // name and type are still given to the reflection lookup below, so the attribute
            // provider can find it.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
            {
                // With IgnoreCondition.Always and no accessors, Header never appears in JSON, even
                // when the in-memory value is set.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Header",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>).GetProperty("Header", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // The entry is created so that an incoming "Header" member can be matched to a known
            // property and then skipped.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            // Marked non-nullable like the other reference-typed entries; this has no effect while
            // the property is ignored.
            properties[2].IsGetNullable = false;

            // Enabled is declared on VariableRestriction, a different declaring type from the
            // other three, so its getter and setter cast to VariableRestriction.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>()
            {
                // This is the only property of the four with both accessors, which makes it the
                // one value that deserialization can assign directly.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            // No IsGetNullable line follows because bool is a value type and cannot hold null.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            // The library calls this array through PropertyMetadataInitializer, and it is built
            // fresh on each call; nothing here caches it.
            return properties;
        }

        /// <summary>
        /// Writes RateOfChangeMethodRestriction directly, without walking the property metadata.
        /// The output must stay consistent with PropInit: Entries, then Enabled, and nothing for
        /// AvailableValues or Header.
        /// </summary>
        private void RateOfChangeMethodRestrictionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodRestriction? value)
        {
            // A null restriction becomes a JSON null literal in place of an object, so the
            // caller's surrounding structure stays valid.
            if (value is null)
            {
                writer.WriteNullValue();
                // The early return skips the object braces; otherwise a null would be followed by
                // an empty object.
                return;
            }

            // For a non-null value the output takes the form { "Entries": <collection>, "Enabled":
            // <bool> }.
            writer.WriteStartObject();
            // PropName_Entries holds the property name ready to write, which saves converting the
            // string on every call. The name is written before the value because the nested
            // handler writes only a value.
            writer.WritePropertyName(PropName_Entries);
            // The collection is passed to the nested handler, which writes the array itself. The
            // cast to the enum restriction base is needed because Entries is declared there.
            ObservableNestedItemsEnumEntryRateOfChangeMethodSerializeHandler(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>)value).Entries);
            // Enabled is written as a name and bool pair in a single call. For example, a disabled
            // restriction ends with "Enabled": false.
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // This closes the object opened above; each path that opens an object also closes it.
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read resolves the type info through Options.GetTypeInfo and stores it in
        /// _RateOfChangeModeRestriction. Later reads return the stored instance while it is
        /// non-null.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction> RateOfChangeModeRestriction => _RateOfChangeModeRestriction ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction));

        /// <summary>
        /// Builds the type info for RateOfChangeModeRestriction. GetTypeInfo on the context's
        /// options reaches this method the first time the type is needed.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction> Create_RateOfChangeModeRestriction(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If a custom converter for this type is registered at runtime, the helper returns
            // type info built around it and the block below is skipped, so the handler and
            // property list are never used.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction> jsonTypeInfo))
            {
                // Without a runtime converter, the object is described by a parameterless creator,
                // lazily built property metadata and a direct write routine.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction> info = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction>()
                {
                    // Deserialization creates an empty instance first and then fills it through
                    // property setters. In practice only Enabled can be set this way.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (_) => RateOfChangeModeRestrictionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = RateOfChangeModeRestrictionSerializeHandler,
                };

                // The metadata service combines the object description with the options, and
                // PropertyMetadataInitializer runs only when the properties are first needed.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction>(options, info);
                // NumberHandling is left at its default, so numbers inside this type follow the
                // options rather than a per-type override.
                jsonTypeInfo.NumberHandling = default;
            }

            // OriginatingResolver is set on both paths, including the custom-converter path, which
            // ties the type info to this context.
            jsonTypeInfo.OriginatingResolver = this;
            // The returned instance is what the RateOfChangeModeRestriction property above casts
            // and caches.
            return jsonTypeInfo;
        }
        /// <summary>
        /// Returns the property metadata for RateOfChangeModeRestriction. It matches
        /// RateOfChangeMethodRestrictionPropInit entry for entry, with RateOfChangeMode in place of
        /// RateOfChangeMethod for the enum.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] RateOfChangeModeRestrictionPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The four slots hold Entries, AvailableValues, Header and Enabled, in the same order
            // as the method restriction, so the two types stay in step.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

            // Entries belongs to EnumRestriction<RateOfChangeMode>, so the getter casts to that
            // base type to reach it.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>> info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>>()
            {
                // Entries has no setter, which leaves the getter as the only accessor for this
                // property.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).Entries,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Entries",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>).GetProperty("Entries", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>), global::System.Array.Empty<global::System.Type>(), null),
            };
            // The nested collection's type info is resolved from the same options object that is
            // passed in here.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>>(options, info0);
            // Entries is declared non-nullable for getter nullability checks.
            properties[0].IsGetNullable = false;

            // AvailableValues is typed as object and always ignored. It has no accessors and no
            // attribute provider.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object> info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object>()
            {
                // Because the ignore condition is Always, this property never appears in
                // serialized output and is never assigned from input.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AvailableValues",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            // The entry is still created so the property list accounts for the name.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info1);
            // This nullability flag matches the other reference-typed entries and does nothing
            // while the property is ignored.
            properties[1].IsGetNullable = false;

            // Header is always ignored, but its reflection lookup still names the string property
            // so attribute data can be found.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
            {
                // With no getter or setter, nothing is read from or written to Header during JSON
                // work.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Header",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>).GetProperty("Header", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // The ignored Header entry is created just as for the method restriction.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            // Marked non-nullable; this has no effect while the property is ignored.
            properties[2].IsGetNullable = false;

            // Enabled comes from VariableRestriction, shared with the method restriction, and is
            // the only settable property here.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>()
            {
                // The getter and setter cast the object to VariableRestriction, which the code
                // requires this type to derive from for the cast to succeed.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            // No nullability flag is set because the value is a bool.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            // This fresh array is handed to the library whenever PropertyMetadataInitializer runs.
            return properties;
        }

        /// <summary>
        /// Writes RateOfChangeModeRestriction directly. Its output matches the method restriction's
        /// handler in field order and shape, differing only in the nested collection handler used.
        /// </summary>
        private void RateOfChangeModeRestrictionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction? value)
        {
            // Null input produces a JSON null rather than an object.
            if (value is null)
            {
                // The null literal stands in for the whole value, so no braces or members follow.
                writer.WriteNullValue();
                // Returning here keeps a second token from being written after the null.
                return;
            }

            // The object written here holds only Entries and Enabled, as the ignored properties in
            // PropInit require.
            writer.WriteStartObject();
            // The name is written separately because the nested handler below writes only the
            // array value.
            writer.WritePropertyName(PropName_Entries);
            // The RateOfChangeMode collection handler writes Entries, reached through the
            // EnumRestriction<RateOfChangeMode> base that declares it.
            ObservableNestedItemsEnumEntryRateOfChangeModeSerializeHandler(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)value).Entries);
            // Enabled is read from the value and written as a JSON true or false.
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // This closes the object begun above.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Resolves and caches the ReadOnlyCalculationResult type info on first access, in the same
        /// way as the RateOfChangeModeRestriction property.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult> ReadOnlyCalculationResult => _ReadOnlyCalculationResult ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult));

        /// <summary>
        /// Builds the type info for ReadOnlyCalculationResult, which can only be constructed
        /// through its parameterized constructor.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult> Create_ReadOnlyCalculationResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            // As with the restriction type, a runtime custom converter found in the options takes
            // precedence over everything configured below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult> jsonTypeInfo))
            {
                // ObjectCreator is null and SerializeHandler is null. Reading must therefore
                // gather all eleven constructor arguments first, and writing goes through property
                // metadata rather than a direct routine.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult> info = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult>()
                {
                    // Argument positions 0 to 10 must match the order
                    // ReadOnlyCalculationResultCtorParamInit reports and the constructor's
                    // signature. Positions 3 and 4 share the ReadOnlyCalculationResultGroup type,
                    // so swapping them would still compile and cast yet pass each group to the
                    // wrong parameter, and a mismatched type anywhere else throws at the cast.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static (args) => new global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult((bool)args[0], (global::System.Guid)args[1], (global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings)args[2], (global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup)args[3], (global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup)args[4], (global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult)args[5], (global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>)args[6], (bool)args[7], (bool)args[8], (bool)args[9], (global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>)args[10]),
                    PropertyMetadataInitializer = (_) => ReadOnlyCalculationResultPropInit(options),
                    ConstructorParameterMetadataInitializer = ReadOnlyCalculationResultCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { typeof(bool), typeof(global::System.Guid), typeof(global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings), typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup), typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup), typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult), typeof(global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>), typeof(bool), typeof(bool), typeof(bool), typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>) }, null),
                    SerializeHandler = null,
                };

                // Property and constructor-parameter metadata are supplied as delegates, so
                // ReadOnlyCalculationResultPropInit and ReadOnlyCalculationResultCtorParamInit run
                // when the library first needs them, not here.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult>(options, info);
                // Default number handling leaves numeric members governed by the options.
                jsonTypeInfo.NumberHandling = default;
            }

            // The resolver is recorded on both paths, as for RateOfChangeModeRestriction.
            jsonTypeInfo.OriginatingResolver = this;
            // The ReadOnlyCalculationResult property casts and caches this instance.
            return jsonTypeInfo;
        }
    }
}
