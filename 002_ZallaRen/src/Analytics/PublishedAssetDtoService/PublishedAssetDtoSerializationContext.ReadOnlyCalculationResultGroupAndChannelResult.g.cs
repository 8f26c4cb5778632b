#nullable disable annotations // Specify nullability of value to latest known compiler context
#nullable enable warnings // Set suppression/warning context to the same.
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    public partial class PublishedAssetDtoSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    
        ///<summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        ///</summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup> ReadOnlyCalculationResultGroup
        {
            get => _ReadOnlyCalculationResultGroup ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup> Create_ReadOnlyCalculationResultGroup(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup(
                        (global::System.Collections.Generic.Dictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>)args[0]),
                    PropertyMetadataInitializer = _ => ReadOnlyCalculationResultGroupPropInit(options),
                    ConstructorParameterMetadataInitializer = ReadOnlyCalculationResultGroupCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, new global::System.Type[] { typeof(global::System.Collections.Generic.Dictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>) }, modifiers: null),
                    SerializeHandler = ReadOnlyCalculationResultGroupSerializeHandler
                };
    
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
    
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ReadOnlyCalculationResultGroupPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];
    
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChannelCalculationResults",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info0);
            properties[0].IsGetNullable = false;
    
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup)obj).Items,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("The member 'ReadOnlyCalculationResultGroup.Items' has been annotated with the JsonIncludeAttribute but is not visible to the source generator."),
                IgnoreCondition = null,
                HasJsonInclude = true,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Items",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup).GetProperty("Items", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Collections.Generic.Dictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.Dictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>>(options, info1);
            properties[1].IsGetNullable = false;
    
            return properties;
        }
    
        #nullable disable annotations // Marked as disabled as the generated code relies on a backdoor to write null values, which will violate annotations.
        private void ReadOnlyCalculationResultGroupSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }
    
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Items);
            DictionaryStringReadOnlyChannelCalculationResultSerializeHandler(writer, value.Items);
            writer.WriteEndObject();
        }
        #nullable restore annotations // Reset to the latest annotation context defined by the preprocessor directives in the source.
    
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ReadOnlyCalculationResultGroupCtorParamInit() => [
            new()
            {
                Name = "items",
                ParameterType = typeof(global::System.Collections.Generic.Dictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
        ];

        ///<summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        ///</summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult> ReadOnlyChannelCalculationResult
        {
            get => _ReadOnlyChannelCalculationResult ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult> Create_ReadOnlyChannelCalculationResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult(
                        (global::System.String)args[0],
                        (global::System.String)args[1],
                        (global::System.String)args[2],
                        (global::System.String)args[3],
                        (global::ZallaRen.Common.Entities.MetaAttributeCollection)args[4],
                        (global::ZallaRen.Common.Entities.Series)args[5],
                        (global::System.Boolean)args[6],
                        (global::System.String)args[7]),
                    PropertyMetadataInitializer = _ => ReadOnlyChannelCalculationResultPropInit(options),
                    ConstructorParameterMetadataInitializer = ReadOnlyChannelCalculationResultCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, new global::System.Type[] { typeof(global::System.String), typeof(global::System.String), typeof(global::System.String), typeof(global::System.String), typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection), typeof(global::ZallaRen.Common.Entities.Series), typeof(global::System.Boolean), typeof(global::System.String) }, modifiers: null),
                    SerializeHandler = ReadOnlyChannelCalculationResultSerializeHandler
                };
    
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
    
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ReadOnlyChannelCalculationResultPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[8];
    
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult)obj).Id,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetProperty("Id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.String), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info0);
            properties[0].IsGetNullable = false;
    
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult)obj).SettingsId,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SettingsId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetProperty("SettingsId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.String), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info1);
            properties[1].IsGetNullable = false;
    
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult)obj).Description,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.String), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info2);
            properties[2].IsGetNullable = false;
    
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult)obj).ErrorMessage,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ErrorMessage",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetProperty("ErrorMessage", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.String), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info3);
    
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.MetaAttributeCollection>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult)obj).MetaAttributes,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MetaAttributes",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetProperty("MetaAttributes", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection>(options, info4);
    
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.Series>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult)obj).Series,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Series",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetProperty("Series", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Entities.Series), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.Series>(options, info5);
    
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult)obj).IsOrdinal,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsOrdinal",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetProperty("IsOrdinal", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Boolean), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, info6);
    
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult)obj).ListId,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ListId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult).GetProperty("ListId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.String), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info7);
    
            return properties;
        }
    
        #nullable disable annotations // Marked as disabled as the generated code relies on a backdoor to write null values, which will violate annotations.
        private void ReadOnlyChannelCalculationResultSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }
    
            writer.WriteStartObject();
            writer.WriteString(PropName_Id, value.Id);
            writer.WriteString(PropName_SettingsId, value.SettingsId);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_ErrorMessage, value.ErrorMessage);
            writer.WritePropertyName(PropName_MetaAttributes);
            MetaAttributeCollectionSerializeHandler(writer, value.MetaAttributes);
            writer.WritePropertyName(PropName_Series);
            SeriesSerializeHandler(writer, value.Series);
            writer.WriteBoolean(PropName_IsOrdinal, value.IsOrdinal);
            writer.WriteString(PropName_ListId, value.ListId);
            writer.WriteEndObject();
        }
        #nullable restore annotations // Reset to the latest annotation context defined by the preprocessor directives in the source.
    }
}
#nullable restore annotations // Reset to the latest annotation context defined by the preprocessor directives in the source.
