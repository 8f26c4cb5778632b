/*
 * Supplies System.Text.Json metadata and a direct writer for two document variable types inside
 * this serializer context. The ArrowStyleVariable handler writes each property straight to a
 * Utf8JsonWriter and hands nested values to other type infos of the same context. The
 * AxisLocationVariable accessor resolves its type info once through Options and caches it. The
 * factory builds object metadata for the type unless the options already supply a custom converter
 * for it.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void ArrowStyleVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable value)
        {
            // A null instance becomes a JSON null literal instead of an object with empty fields.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // Each cast picks the member from the base type that declares it, and the order of
            // these writes fixes the JSON property order, from TypeName first to ChannelId last.
            writer.WriteString(PropName_TypeName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            // Nested values go through this context's own type info, so the settings and
            // converters registered for VariableType apply here too.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).InstanceType, VariableType);
            writer.WritePropertyName(PropName_Value);
            // Value is read through the PrimitiveVariable<ArrowStyle> base and written with the
            // ArrowStyle type info, so the enum is encoded the way that info specifies.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.ArrowStyle>)value).Value, ArrowStyle);
            writer.WriteString(PropName_Name, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Name);
            writer.WriteString(PropName_Description, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Description);
            writer.WriteString(PropName_DescriptionOrName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).SupportsRestrictions);
            // For a null string, the Utf8JsonWriter string overload writes a JSON null under the
            // property name, so Error and the other strings appear even when unset.
            writer.WriteString(PropName_Error, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Error);
            writer.WriteString(PropName_BaseName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).BaseName);
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable> AxisLocationVariable
        {
            // The null-coalescing assignment caches the first resolved info, so later reads skip
            // the lookup in Options.
            get => _AxisLocationVariable ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable> Create_AxisLocationVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options hold a converter for this type, that converter's type info is used
            // and the object metadata below is never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable> jsonTypeInfo))
            {
                // New instances come from the parameterless constructor, property metadata is
                // built only when first needed, and SerializeHandler provides the direct writing
                // path.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable(),
                    PropertyMetadataInitializer = _ => AxisLocationVariablePropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = AxisLocationVariableSerializeHandler
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // The type sets no number handling of its own.
                jsonTypeInfo.NumberHandling = default;
            }
            // Both paths stamp this context as the resolver that produced the info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
