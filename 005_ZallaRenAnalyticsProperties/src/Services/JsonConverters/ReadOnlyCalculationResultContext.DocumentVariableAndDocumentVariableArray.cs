/*
 * Provides System.Text.Json metadata and direct writers for DocumentVariable, arrays of
 * DocumentVariable, and EnumEntry of RateOfChangeMethod inside a serializer context. Each public
 * property reads its type info from Options.GetTypeInfo on first access and caches it in a backing
 * field. The Create_ methods build that info, but first defer to any custom converter registered
 * in the options. The serialize handlers write JSON straight to a Utf8JsonWriter, and the array
 * handler calls the DocumentVariable handler once per element. Nested Restriction and InstanceType
 * values are passed back to the serializer with this context's VariableRestriction and
 * VariableType info.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes one DocumentVariable as a JSON object with a fixed property order: three strings,
        /// Restriction, the SupportsRestrictions boolean, three more strings, InstanceType, then
        /// ChannelId. Property names come from the context's PropName_ fields rather than literal
        /// strings.
        /// </summary>
        private void DocumentVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable value)
        {
            // A null reference becomes a JSON null rather than an empty object, so a null entry in
            // an array stays null in the output.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            // Restriction is not written inline here; the serializer writes it with the
            // VariableRestriction type info, so its JSON shape follows that type's metadata.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WriteString(PropName_BaseName, value.BaseName);
            writer.WritePropertyName(PropName_InstanceType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
            // ChannelId is read through a cast to ChannelIdPropertiesBase, so the base class
            // member is written even if DocumentVariable hides it with a member of the same name.
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Gets a <see cref="JsonTypeInfo"/> for the type <see cref="global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]> DocumentVariableArray
        {
            // The ??= assignment keeps the first resolved info, so later reads skip GetTypeInfo.
            // If two threads read at once, both may resolve it, and the last assignment is the one
            // kept.
            get => _DocumentVariableArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]> Create_DocumentVariableArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options carry a custom converter for DocumentVariable[], that converter's
            // info is used as it is and the array metadata below is not built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]> jsonTypeInfo))
            {
                // ObjectCreator is left null, and only a serialize handler is supplied for
                // writing.
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = DocumentVariableArraySerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>(options, objectInfo);
                // A null NumberHandling leaves number handling to whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both branches, so even converter-backed info records this context as
            // the resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private void DocumentVariableArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[] value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            // Elements are written in index order, and an empty array yields []. For example, a
            // two-element array whose second entry is null becomes [{...},null].
            for (int i = 0; i < value.Length; i++)
            {
                DocumentVariableSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }
        /// <summary>
        /// Gets a <see cref="JsonTypeInfo"/> for the type <see cref="global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry{global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod}"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>> EnumEntryRateOfChangeMethod
        {
            get => _EnumEntryRateOfChangeMethod ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>> Create_EnumEntryRateOfChangeMethod(global::System.Text.Json.JsonSerializerOptions options)
        {
            // As with the array info, a custom converter for this EnumEntry type in the options
            // takes the place of the object metadata built below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnumEntryRateOfChangeMethodPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = EnumEntryRateOfChangeMethodSerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
