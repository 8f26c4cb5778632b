/*
 * Part of a System.Text.Json source-generated serializer context. It covers two analysis variable
 * types. A fast-path handler writes a StatisticsCalculationMethodVariable straight to a
 * Utf8JsonWriter. A lazily cached property and its factory build the JsonTypeInfo for
 * SyncScaleModeVariable, pairing SyncScaleModeVariablePropInit and
 * SyncScaleModeVariableSerializeHandler with a parameterless-constructor creator.
 */
#pragma warning disable CS9113 // Parameter is unread.
#nullable enable annotations

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes a fixed sequence of members using the precomputed PropName_ names. The nested
        /// InstanceType, Value and Restriction values go through their own type infos
        /// (VariableType, CalculationMethod, VariableRestriction), so any converters registered for
        /// those types still apply.
        /// </summary>
        private void StatisticsCalculationMethodVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodVariable? value)
        {
            // A null instance becomes a JSON null rather than an empty object, so callers can pass
            // nullable values.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WriteString(PropName_BaseName, value.BaseName);
            // Serialize emits only a value, so the property name must be written first to form a
            // complete member.
            writer.WritePropertyName(PropName_InstanceType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
            writer.WritePropertyName(PropName_Value);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Value, CalculationMethod);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
            // Written as a JSON true/false literal rather than a string, unlike the text members
            // around it.
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_ChannelId, value.ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The JsonTypeInfo for <global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable>.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable> SyncScaleModeVariable => _SyncScaleModeVariable ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable));

        /// <summary>
        /// If the options carry a runtime custom converter for this type, that type info is used as
        /// is. Otherwise, object metadata is built from the initializers below.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable> Create_SyncScaleModeVariable(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable>? jsonTypeInfo))
            {
                // With no parameterized constructor or constructor parameter metadata,
                // deserialization creates the object first and then assigns its properties.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SyncScaleModeVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = SyncScaleModeVariableSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable>(options, objectInfo);
                // Null sets no per-type override, so number handling follows the options in use.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both paths, so a converter-based type info is also attributed to this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS9113 // Parameter is unread.
