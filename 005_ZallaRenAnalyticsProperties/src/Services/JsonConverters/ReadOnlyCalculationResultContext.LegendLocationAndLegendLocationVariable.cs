/*
 * Supplies System.Text.Json metadata for three analysis types on a partial serializer context: a
 * direct writer for LegendLayoutModeVariable, and cached type info for the LegendLocation enum and
 * for LegendLocationVariable. Each public property fetches its info through Options.GetTypeInfo
 * and keeps it in a backing field, while the matching Create_ method builds the info when the
 * options ask for it. Each Create_ method first yields to any runtime custom converter registered
 * in the options. The writer hands nested values to other type-info properties of this context
 * (VariableType, LegendLayoutMode, VariableRestriction) rather than formatting them itself.
 */
using System.Text.Json.Serialization;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void LegendLayoutModeVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable? value)
        {
            // A null variable is written as a JSON null token, not as an empty object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Each member is read through a cast to the base type that declares it:
            // DocumentVariable, PrimitiveVariable<LegendLayoutMode> or ChannelIdPropertiesBase.
            // The order of these writes fixes the order of keys in the output object.
            writer.WriteString(PropName_TypeName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            // Nested values go through JsonSerializer.Serialize with this context's type info, so
            // whatever converter that info carries decides their JSON shape.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).InstanceType, VariableType);
            writer.WritePropertyName(PropName_Value);
            // Value is the enum payload of the primitive variable and is written with the
            // LegendLayoutMode type info.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.LegendLayoutMode>)value).Value, LegendLayoutMode);
            writer.WriteString(PropName_Name, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Name);
            writer.WriteString(PropName_Description, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Description);
            writer.WriteString(PropName_DescriptionOrName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).SupportsRestrictions);
            writer.WriteString(PropName_Error, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Error);
            writer.WriteString(PropName_BaseName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).BaseName);
            // ChannelId is written last, just before the object is closed.
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation> LegendLocation
        {
            // The first read asks Options for the metadata and stores it in _LegendLocation. Later
            // reads return the stored instance without consulting Options again.
            get => _LegendLocation ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation))!;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation> Create_LegendLocation(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options hold a converter for this type, the helper returns type info built
            // from it, and the enum converter below is not used.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation> jsonTypeInfo))
            {
                // LegendLocation is described as a single JSON value whose converter is the enum
                // converter obtained for these options, not as an object with properties.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocation>(options));
            }

            // Both branches record this context as the resolver that produced the info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable> LegendLocationVariable
        {
            // Same lazy, cached lookup as LegendLocation, stored in _LegendLocationVariable.
            get => _LegendLocationVariable ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable))!;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable> Create_LegendLocationVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable> jsonTypeInfo))
            {
                // Instances come from the parameterless constructor, and properties are assigned
                // after creation. The property list is built only when first needed, via
                // LegendLocationVariablePropInit. The attribute-provider factory finds that
                // constructor by reflection, public or not.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable> objectInfo = new()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => LegendLocationVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = LegendLocationVariableSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable>(options, objectInfo);
                // A null NumberHandling sets no type-level override, so the number handling
                // configured on the options applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // As with LegendLocation, the info is tagged with this context whichever branch
            // produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
