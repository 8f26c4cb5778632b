/*
 * Supplies System.Text.Json metadata and writing logic for two analysis variable types inside a
 * serializer context. LagVariable objects are written field by field, with nested values passed to
 * the context's own type infos. LegendLayoutModeVariable metadata is built from options on first
 * use and then cached. A custom converter registered at runtime takes precedence over the object
 * description built here.
 */
#nullable disable annotations
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable IDE0059 // Unnecessary assignment of a value

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes properties in a fixed order under the context's cached property names, so the
        /// order of these calls sets the JSON key order.
        /// </summary>
        private void LagVariableSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.LagVariable value)
        {
            // A null LagVariable becomes a JSON null, not an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteBoolean(PropName_CanDoLeadOrLagLengthSettings, value.CanDoLeadOrLagLengthSettings);
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WriteString(PropName_BaseName, value.BaseName);

            // InstanceType, Unit and Restriction are not written as primitives but passed through
            // their own JsonTypeInfo, so whatever converters those types are given also apply
            // here.
            writer.WritePropertyName(PropName_InstanceType);
            JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
            writer.WritePropertyName(PropName_Unit);
            JsonSerializer.Serialize(writer, value.Unit, StandardLengthUnit);
            writer.WriteNumber(PropName_Length, value.Length);

            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);

            writer.WritePropertyName(PropName_Restriction);
            JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);

            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_ChannelId, value.ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks Options for the metadata and stores it in the backing field, and
        /// later reads reuse that cached instance.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable> LegendLayoutModeVariable => _LegendLayoutModeVariable ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable));

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable> Create_LegendLayoutModeVariable(JsonSerializerOptions options)
        {
            // When the options supply a runtime custom converter for this type, jsonTypeInfo is
            // taken from it and the object description below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable> jsonTypeInfo))
            {
                // Instances are built through the parameterless constructor, and the property list
                // is produced by LegendLayoutModeVariablePropInit only when the metadata asks for
                // it.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => LegendLayoutModeVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = LegendLayoutModeVariableSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Number handling is left unset at the type level rather than fixed here.
                jsonTypeInfo.NumberHandling = null;
            }

            // Both paths mark this context as the resolver that produced the metadata.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
