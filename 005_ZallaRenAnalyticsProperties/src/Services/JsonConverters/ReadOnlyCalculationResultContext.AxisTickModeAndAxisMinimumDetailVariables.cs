/*
 * Supplies System.Text.Json metadata for two analysis variable types. The AxisTickModeVariable
 * property builds its type info from the options on first read and keeps it in a field, so later
 * reads reuse it. Create_AxisTickModeVariable builds that metadata itself unless a runtime custom
 * converter supplies it. A hand-written handler writes AxisMinimumDetailVariable as a JSON object,
 * passing nested values to other type infos of this context.
 */
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// JSON serializer context for read-only calculation results.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext
    {
        /// <summary>
        /// Gets the <see cref="JsonTypeInfo{AxisTickModeVariable}"/>.
        /// </summary>
        public JsonTypeInfo<AxisTickModeVariable> AxisTickModeVariable => 
            _AxisTickModeVariable ?? (_AxisTickModeVariable = (JsonTypeInfo<AxisTickModeVariable>)Options.GetTypeInfo(typeof(AxisTickModeVariable)));

        private JsonTypeInfo<AxisTickModeVariable> Create_AxisTickModeVariable(JsonSerializerOptions options)
        {
            // Only when the helper yields no type info is object metadata built here, from a
            // parameterless constructor plus the property initializer and serialize handler.
            if (!TryGetTypeInfoForRuntimeCustomConverter<AxisTickModeVariable>(options, out JsonTypeInfo<AxisTickModeVariable> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<AxisTickModeVariable>
                {
                    ObjectCreator = () => new AxisTickModeVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => AxisTickModeVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(AxisTickModeVariable).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Array.Empty<System.Type>(), null),
                    SerializeHandler = AxisTickModeVariableSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<AxisTickModeVariable>(options, objectInfo);
                // A null NumberHandling sets no type-level override, so number handling comes from
                // the options.
                jsonTypeInfo.NumberHandling = null;
            }
            // Runs on both branches, so a converter-supplied type info is also tagged with this
            // context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes the given axis minimum detail variable as a JSON object.
        /// </summary>
        /// <param name="writer">The JSON writer.</param>
        /// <param name="value">The variable to write.</param>
        private void AxisMinimumDetailVariableSerializeHandler(Utf8JsonWriter writer, AxisMinimumDetailVariable value)
        {
            // A null variable becomes JSON null and the method returns before any object is
            // started.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }
            // Properties are written in this fixed order, and each nested value is written at the
            // position of the property name written just before it.
            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
            writer.WritePropertyName(PropName_MinimumDetailValues);
            // The MinimumDetailValues collection goes through another handler of this context
            // instead of JsonSerializer.
            IEnumerableValueDescriptionTimeAxisMinimumDetailSerializeHandler(writer, value.MinimumDetailValues);
            writer.WritePropertyName(PropName_Value);
            // The typed Serialize overload writes the value with the context's
            // TimeAxisMinimumDetail metadata rather than resolving it at runtime.
            JsonSerializer.Serialize(writer, value.Value, TimeAxisMinimumDetail);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_BaseName, value.BaseName);
            writer.WriteString(PropName_ChannelId, value.ChannelId);
            writer.WriteEndObject();
        }
    }
}
