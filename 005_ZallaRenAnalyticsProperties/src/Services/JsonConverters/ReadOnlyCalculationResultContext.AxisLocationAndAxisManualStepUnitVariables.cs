/*
 * Converts two analysis variable types to and from JSON for this serializer context, with warnings
 * 219 (assigned but unused variable) and 162 (unreachable code) turned off until the end. An
 * axis-location variable is written by a hand-ordered handler that reads each property through the
 * base type that declares it. The manual-step-unit variable gets cached type metadata that is
 * built on first request. That metadata either uses a converter registered on the options at
 * runtime or describes the object and points at its own serialize handler.
 */
#pragma warning disable 219, 162

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void AxisLocationVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable? value)
        {
            // A null variable becomes a JSON null literal instead of an empty object, so readers
            // must accept null here.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Properties are written in this fixed order, starting with TypeName, and the order is
            // part of the output shape.
            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            // InstanceType, Value and Restriction are nested values, so they go through the
            // serializer with this context's type metadata rather than a direct write call.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).InstanceType, VariableType);
            writer.WritePropertyName(PropName_Value);
            // Value is declared on the generic primitive base, so the cast names the enum type
            // argument to reach it.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AxisLocation>)value).Value, AxisLocation);
            writer.WriteString(PropName_Name, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Name);
            writer.WriteString(PropName_Description, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Description);
            writer.WriteString(PropName_DescriptionOrName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).SupportsRestrictions);
            writer.WriteString(PropName_Error, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Error);
            writer.WriteString(PropName_BaseName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).BaseName);
            // ChannelId comes from a separate base class rather than from DocumentVariable.
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable> AxisManualStepUnitVariable
        {
            // The first read asks Options for the metadata and stores it in the field, and later
            // reads return the stored instance.
            get => _AxisManualStepUnitVariable ?? (_AxisManualStepUnitVariable = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable)));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable> Create_AxisManualStepUnitVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable> info;
            // If the options carry a converter for this type added at runtime, its metadata wins
            // and the object description below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable>(options, out info))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable> objectInfo = new()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => AxisManualStepUnitVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = AxisManualStepUnitVariableSerializeHandler
                };

                // NumberHandling is set to null, so this type adds no number-handling override of
                // its own.
                info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable>(options, objectInfo);
                ((global::System.Text.Json.Serialization.Metadata.JsonTypeInfo)info).NumberHandling = null;
            }

            ((global::System.Text.Json.Serialization.Metadata.JsonTypeInfo)info).OriginatingResolver = this;
            // Both paths return metadata whose OriginatingResolver is this context.
            return info;
        }
    }
}
#pragma warning restore 219, 162
