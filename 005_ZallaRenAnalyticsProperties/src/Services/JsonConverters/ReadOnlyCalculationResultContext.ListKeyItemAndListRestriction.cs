#pragma warning disable CS8981
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void ListItemVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_Value, value.Value);
            writer.WriteString(PropName_ListIdentifier, value.ListIdentifier);
            writer.WritePropertyName(PropName_ChildLists);
            NestedItemsChildListItemVariableSerializeHandler(writer, value.ChildLists);
            writer.WritePropertyName(PropName_ListKeyItems);
            ObservableCollectionListKeyItemSerializeHandler(writer, value.ListKeyItems);
            writer.WriteString(PropName_TypeName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).TypeName);
            writer.WriteString(PropName_BaseName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).BaseName);
            writer.WritePropertyName(PropName_InstanceType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).InstanceType, VariableType);
            writer.WriteString(PropName_Name, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Name);
            writer.WriteString(PropName_Description, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Description);
            writer.WriteString(PropName_DescriptionOrName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).SupportsRestrictions);
            writer.WriteString(PropName_Error, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Error);
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
#if !NET9_0_OR_GREATER
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Parameter required to satisfy trimming semantics.")]
#endif
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem> ListKeyItem
        {
            get => _ListKeyItem ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem> Create_ListKeyItem(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem(),
                    PropertyMetadataInitializer = _ => ListKeyItemPropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ListKeyItemSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ListKeyItemPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem)obj).Key,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem)obj).Key = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Key",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem).GetProperty("Key", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem)obj).Description = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        private void ListKeyItemSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_Key, value.Key);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
#if !NET9_0_OR_GREATER
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Parameter required to satisfy trimming semantics.")]
#endif
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction> ListRestriction
        {
            get => _ListRestriction ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction> Create_ListRestriction(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction(),
                    PropertyMetadataInitializer = _ => ListRestrictionPropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ListRestrictionSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ListRestrictionPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction)obj).Lists,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Lists",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction).GetProperty("Lists", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>(options, info0);
            properties[0].IsGetNullable = false;

            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);

            return properties;
        }
    }
}
#pragma warning restore CS8981
