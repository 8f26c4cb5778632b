/*
 * Serializes font variables to JSON and builds the JSON contract for gradient variables within a
 * shared serializer context. The font handler writes each property in a fixed order straight to a
 * Utf8JsonWriter. It passes nested font parts to sibling handlers and passes unit, type and
 * restriction values to this context's cached type infos. The GradientVariable property caches its
 * info after the first lookup through Options. Create_GradientVariable defers to a runtime custom
 * converter when the options supply one, and otherwise describes how to construct and write the
 * type.
 */
#pragma warning disable 0219, 0162, 8981, 1591

#nullable enable annotations
#nullable disable warnings

// Suppress warnings about [Obsolete] member usage in generated code.
#pragma warning disable CS0612, CS0618

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void FontVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Variables.FontVariable? value)
        {
            // A null font variable is written as a JSON null literal, so none of its properties
            // are written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Keys come from the shared PropName_ fields, so they match the names the other
            // handlers in this context use. Family, style, weight and stretch go to dedicated
            // handlers that write directly. Unit, InstanceType and Restriction go through
            // JsonSerializer with this context's type infos, which applies any converter those
            // infos carry.
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Family);
            this.FontFamilySerializeHandler(writer, value.Family);
            writer.WriteNumber(PropName_Size, value.Size);
            writer.WritePropertyName(PropName_Style);
            this.FontStyleSerializeHandler(writer, value.Style);
            writer.WritePropertyName(PropName_Weight);
            this.FontWeightSerializeHandler(writer, value.Weight);
            writer.WritePropertyName(PropName_Stretch);
            this.FontStretchSerializeHandler(writer, value.Stretch);
            writer.WritePropertyName(PropName_Unit);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Unit, this.FontUnit);
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.InstanceType, this.VariableType);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Restriction, this.VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_BaseName, value.BaseName);
            // Reading ChannelId through ChannelIdPropertiesBase makes the base type's member the
            // one written, even if a derived type declares a member with the same name.
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Variables.GradientVariable> GradientVariable => _GradientVariable ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Variables.GradientVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Variables.GradientVariable))!;

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Variables.GradientVariable> Create_GradientVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options hold a custom converter for GradientVariable, the info built for
            // that converter is used as is and the object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Variables.GradientVariable>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Variables.GradientVariable> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Variables.GradientVariable>
                {
                    // A parameterless constructor is used to create instances. Property metadata
                    // comes from GradientVariablePropInit and is only built when it is first
                    // requested.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Variables.GradientVariable(),
                    PropertyMetadataInitializer = _ => GradientVariablePropInit(options),
                    ConstructorAttributeProviderFactory = 
                    # nullable disable annotations
                    static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.GradientVariable).GetConstructor(
                        global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, 
                        binder: null,
                        global::System.Type.EmptyTypes,
                        modifiers: null),
                    # nullable restore annotations
                    SerializeHandler = this.GradientVariableSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Variables.GradientVariable>(options, objectInfo);
                // Null number handling leaves the setting from the options in force rather than
                // overriding it for this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Both paths record this context as the resolver that produced the info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
