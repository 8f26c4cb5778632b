/*
 * Writes LineEndStyleVariable objects to JSON and builds cached LineStyleVariable metadata inside
 * a System.Text.Json source-generated serializer context. The LineEndStyleVariable handler writes
 * every property itself in a fixed order. It hands nested values to this context's type-info
 * members (VariableType, LineEndStyle, VariableRestriction). The LineStyleVariable property asks
 * Options for type info once and caches it. Create_LineStyleVariable builds object metadata only
 * when TryGetTypeInfoForRuntimeCustomConverter returns false.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private void LineEndStyleVariableSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.LineEndStyleVariable? value)
        {
            // A null variable becomes a JSON null literal rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Each cast selects the member declared on that base type, and the JSON properties
            // appear in the order of these writes.
            writer.WriteString(PropName_TypeName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            // Nested values are serialized with this context's own type info, so their generated
            // metadata is used instead of reflection.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).InstanceType, VariableType);
            writer.WritePropertyName(PropName_Value);
            // Value is declared on PrimitiveVariable<LineEndStyle>, so it is written with the
            // LineEndStyle type info.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.LineEndStyle>)value).Value, LineEndStyle);
            writer.WriteString(PropName_Name, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Name);
            writer.WriteString(PropName_Description, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Description);
            writer.WriteString(PropName_DescriptionOrName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).SupportsRestrictions);
            writer.WriteString(PropName_Error, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Error);
            writer.WriteString(PropName_BaseName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).BaseName);
            // ChannelId comes from ChannelIdPropertiesBase and is the last property before the
            // object closes.
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable> LineStyleVariable
        {
            // ??= stores the first result in the field, so later reads skip the Options lookup.
            get => _LineStyleVariable ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable));
        }

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable> Create_LineStyleVariable(JsonSerializerOptions options)
        {
            // When the helper yields type info, that info is kept as is, and only its resolver is
            // set below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable>
                {
                    // Deserialization creates instances with the parameterless constructor, which
                    // is why both constructor-parameter entries are null.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => LineStyleVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = LineStyleVariableSerializeHandler
                };

                // SerializeHandler gives serialization a fast path that writes properties
                // directly.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable>(options, objectInfo);
                // A null NumberHandling means the type sets no number-handling override of its
                // own.
                jsonTypeInfo.NumberHandling = null;
            }

            // Both branches mark this context as the resolver that produced the info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
