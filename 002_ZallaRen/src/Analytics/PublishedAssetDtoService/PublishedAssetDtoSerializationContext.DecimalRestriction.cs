/*
 * Provides source-generated System.Text.Json metadata for DecimalRestriction and DocumentVariable,
 * so the serializer can read and write them without runtime reflection. Each Create_ method first
 * lets a runtime custom converter take over; otherwise it builds object metadata. Property
 * descriptors are built only when the serializer asks for them, through the PropInit callback. A
 * fast-path handler writes DecimalRestriction straight to a Utf8JsonWriter in the same member
 * order as the descriptors. DocumentVariable's type info is fetched through Options.GetTypeInfo
 * and cached in _DocumentVariable, which leads back to Create_DocumentVariable.
 */
#nullable enable annotations
#nullable disable warnings

// Suppress warnings about [Obsolete] member usage in generated code.
#pragma warning disable CS0612, CS0618, CS0649

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    public partial class PublishedAssetDtoSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the JsonTypeInfo the serializer uses for DecimalRestriction with these options;
        /// the result is always stamped with this context as its originating resolver.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction> Create_DecimalRestriction(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the helper finds a converter for the type in the options, jsonTypeInfo already
            // comes from it and the generated object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction> jsonTypeInfo))
            {
                // The creator calls the parameterless constructor for deserialization; property
                // metadata is deferred to DecimalRestrictionPropInit, and serialization can use
                // DecimalRestrictionSerializeHandler instead of walking the property list.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DecimalRestrictionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = DecimalRestrictionSerializeHandler
                };
                // Combines the options and the creator, property and handler callbacks into one
                // object contract.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction>(options, objectInfo);
                // A null NumberHandling means the type adds no override, so number handling falls
                // back to what the options specify.
                jsonTypeInfo.NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?);
            }

            // Set on both branches, including the converter branch, so every returned info is tied
            // to this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Returns one descriptor per serialized member, StepLength, Min, Max and Enabled, in that
        /// order, which is also the order the fast-path handler writes them.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] DecimalRestrictionPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The size must match the four descriptors filled below; a member added here needs a
            // larger array.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

            // StepLength is declared directly on DecimalRestriction, so the getter and setter cast
            // to that type.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                // The null-forgiving operator in the setter has no effect on a double, and no
                // converter, ignore condition or custom JSON name is set, so the member is written
                // as "StepLength" with the default double handling.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction)obj).StepLength,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction)obj).StepLength = value!,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StepLength",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction).GetProperty("StepLength", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Each descriptor is built from the shared options, so naming policy and other
            // option-level settings still apply to it.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Min is declared on RangeRestriction<double>, so the accessors cast to that base
            // type; this works only because a DecimalRestriction instance is also a
            // RangeRestriction<double>.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                // Same shape as StepLength: a public, non-virtual double property with no
                // per-member overrides.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.RangeRestriction<double>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.RangeRestriction<double>)obj).Min,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.RangeRestriction<double>)obj).Min = value!,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "Min",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.RangeRestriction<double>).GetProperty("Min", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Slot 1 keeps Min in the second position.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Max also comes from RangeRestriction<double> and pairs with Min as the other bound
            // of the range.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                // The attribute provider looks up Max by name and type through reflection, and
                // only when attributes are requested.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.RangeRestriction<double>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.RangeRestriction<double>)obj).Max,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.RangeRestriction<double>)obj).Max = value!,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "Max",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.RangeRestriction<double>).GetProperty("Max", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Slot 2 keeps Max after Min.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Enabled is a bool declared on VariableRestriction, the type these accessors cast to.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                // As with the doubles, no converter or ignore condition is set, so the value is
                // read and written as a plain JSON true or false.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value!,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Fills the last slot.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // The serializer calls this only through PropertyMetadataInitializer, so the four
            // descriptors are built on first need rather than when the type info is created.
            return properties;
        }
        /// <summary>
        /// Writes DecimalRestriction without going through the property descriptors; for StepLength
        /// 0.5, Min 0, Max 10 and Enabled true it writes
        /// {"StepLength":0.5,"Min":0,"Max":10,"Enabled":true}, names coming from the PropName_
        /// fields.
        /// </summary>
        private void DecimalRestrictionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction value)
        {
            // A null instance becomes JSON null rather than an empty object.
            if (value is null)
            {
                writer.WriteNullValue();
                // Returning here keeps the writer from opening an object after the null token.
                return;
            }

            // Members are written in the same order as in DecimalRestrictionPropInit, so both
            // paths give the same layout.
            writer.WriteStartObject();

            // Doubles go through WriteNumber, and the flag below through WriteBoolean.
            writer.WriteNumber(PropName_StepLength, value.StepLength);
            writer.WriteNumber(PropName_Min, value.Min);
            writer.WriteNumber(PropName_Max, value.Max);
            writer.WriteBoolean(PropName_Enabled, value.Enabled);

            // Closing the object keeps the writer balanced for whatever it writes next.
            writer.WriteEndObject();
        }

        /// <summary>
        /// The Contract.JsonTypeInfo<> for ZallaRen.AnalyticsProperties.Analyses.DocumentVariable.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> DocumentVariable => _DocumentVariable ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable));
        /// <summary>
        /// Reached when Options.GetTypeInfo resolves DocumentVariable, for example the first time
        /// the DocumentVariable property is read; after that the property returns the cached
        /// _DocumentVariable.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> Create_DocumentVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Same converter check as for DecimalRestriction: if the helper succeeds, the object
            // metadata below is not built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> jsonTypeInfo))
            {
                // No object creator or constructor metadata is supplied, so this contract gives
                // the serializer no way to create a DocumentVariable when reading JSON; writing
                // uses DocumentVariableSerializeHandler and properties come from
                // DocumentVariablePropInit.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DocumentVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = DocumentVariableSerializeHandler
                };
                // Builds the object contract from these callbacks and the shared options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>(options, objectInfo);
                // No type-level number handling override is set, so the options' setting applies.
                jsonTypeInfo.NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?);
            }

            // Set on both branches, so converter-backed and generated infos alike point back to
            // this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
