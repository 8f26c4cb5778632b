/*
 * Writes a DockVariable as one JSON object and supplies lazily built contract metadata for the
 * Docking enum and for DocumentVariable. The handler writes each property in a fixed order and
 * passes nested values to the type infos of the ReadOnlyCalculationResultContext, so their
 * converters apply. Both Create_ methods first check whether the options carry a runtime custom
 * converter for the type and use it if so. Otherwise they build enum value metadata or object
 * metadata. In every case they stamp this context as the originating resolver.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Context class for JSON generation for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult"/>.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// A null value is written as a JSON null. Otherwise the object's properties appear in
        /// exactly the order of the writes below, so reordering these lines changes the output
        /// layout.
        /// </summary>
        private void DockVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.DockVariable? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            // InstanceType goes through the VariableType metadata of this context, so whatever
            // converter that metadata holds decides its JSON form.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
            writer.WritePropertyName(PropName_Dockings);
            // The Dockings collection is written by the sibling
            // IEnumerableValueDescriptionDockingSerializeHandler instead of a generic serializer
            // call.
            IEnumerableValueDescriptionDockingSerializeHandler(writer, value.Dockings);
            writer.WritePropertyName(PropName_Value);
            // Value uses the Docking metadata defined below, so it is written by a runtime custom
            // converter if one is registered and by the enum converter otherwise.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Value, Docking);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_BaseName, value.BaseName);
            // The cast reads ChannelId through ChannelIdPropertiesBase, so the base type's member
            // is used even if DockVariable declares a member of the same name.
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking> Docking => _Docking ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking));

        /// <summary>
        /// A custom converter found in the options wins. Otherwise the enum converter that the
        /// options provide (for example, one honouring naming settings) serializes Docking as a
        /// plain value.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking> Create_Docking(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.DockVariable.Docking>(options));
            }

            // This records the context as the resolver that produced the metadata.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> DocumentVariable => _DocumentVariable ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable));

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> Create_DocumentVariable(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> jsonTypeInfo))
            {
                // No creator or constructor metadata is given. Property metadata comes from
                // DocumentVariablePropInit, invoked only when needed, and writing goes through
                // DocumentVariableSerializeHandler.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DocumentVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = DocumentVariableSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>(options, objectInfo);
                // Null sets no type-level number handling, so the options' own setting applies.
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
