namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    
    
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private void AnchorStyleVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, value.TypeName);
            
            writer.WritePropertyName(PropName_InstanceType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
            
            writer.WritePropertyName(PropName_Value);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Value, AnchorStyle);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
            
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_BaseName, value.BaseName);
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }
        /// <summary>The JsonTypeInfo for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable"/>.</summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable> ArrowStyleVariable
        {
            get => _ArrowStyleVariable ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable));
        }
        
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable> Create_ArrowStyleVariable(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable>
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ArrowStyleVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ArrowStyleVariableSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
