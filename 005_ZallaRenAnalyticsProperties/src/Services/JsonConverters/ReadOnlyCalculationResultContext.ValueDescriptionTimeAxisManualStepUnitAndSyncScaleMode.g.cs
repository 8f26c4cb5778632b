namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ValueDescriptionSyncScaleModePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[]
            {
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Enums.SyncScaleMode>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>)obj).Value,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Value",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.Common.Enums.SyncScaleMode), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                }),
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>)obj).Description,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>)obj).Description = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Description",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                }),
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>)obj).DescriptionWithHelpText,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>)obj).DescriptionWithHelpText = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DescriptionWithHelpText",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>).GetProperty("DescriptionWithHelpText", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                }),
            };

            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            return properties;
        }

        private void ValueDescriptionSyncScaleModeSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode> value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Value, SyncScaleMode);
            writer.WriteString(PropName_Description, value.Description);
            writer.WritePropertyName(PropName_DescriptionWithHelpText);
            DescriptionWithHelpTextSerializeHandler(writer, value.DescriptionWithHelpText);
            writer.WriteEndObject();
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ValueDescriptionSyncScaleModeCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "value",
                ParameterType = typeof(global::ZallaRen.Common.Enums.SyncScaleMode),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "description",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },
            new()
            {
                Name = "helpText",
                ParameterType = typeof(string),
                Position = 2,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },
        };

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>> ValueDescriptionTimeAxisManualStepUnit => _ValueDescriptionTimeAxisManualStepUnit ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>> Create_ValueDescriptionTimeAxisManualStepUnit(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>? jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>((global::ZallaRen.Common.Enums.TimeAxisManualStepUnit)args[0], (string?)args[1], (string?)args[2]),
                    PropertyMetadataInitializer = _ => ValueDescriptionTimeAxisManualStepUnitPropInit(options),
                    ConstructorParameterMetadataInitializer = ValueDescriptionTimeAxisManualStepUnitCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, [typeof(global::ZallaRen.Common.Enums.TimeAxisManualStepUnit), typeof(string), typeof(string)], modifiers: null),
                    SerializeHandler = ValueDescriptionTimeAxisManualStepUnitSerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ValueDescriptionTimeAxisManualStepUnitPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[]
            {
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>)obj).Value,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Value",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.Common.Enums.TimeAxisManualStepUnit), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                }),
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>)obj).Description,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>)obj).Description = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Description",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                }),
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>)obj).DescriptionWithHelpText,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>)obj).DescriptionWithHelpText = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DescriptionWithHelpText",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>).GetProperty("DescriptionWithHelpText", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                }),
            };

            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            return properties;
        }
    }
}
