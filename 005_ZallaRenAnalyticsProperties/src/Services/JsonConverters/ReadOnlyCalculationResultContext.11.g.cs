#pragma warning disable CS0162
#nullable enable
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void OrientationVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).InstanceType, VariableType);
            writer.WritePropertyName(PropName_Value);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable.Orientations>)value).Value, Orientations);
            writer.WriteString(PropName_Name, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Name);
            writer.WriteString(PropName_Description, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Description);
            writer.WriteString(PropName_DescriptionOrName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).SupportsRestrictions);
            writer.WriteString(PropName_Error, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Error);
            writer.WriteString(PropName_BaseName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).BaseName);
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        #pragma warning disable 0618 // Provides fallback support for [Obsolete] Metadata, Converter and SerializeHandler members.
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable.Orientations> Orientations
        {
            get => _Orientations ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable.Orientations>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable.Orientations));
        }
        #pragma warning restore 0618

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable.Orientations> Create_Orientations(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable.Orientations>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable.Orientations> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable.Orientations>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable.Orientations>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        #pragma warning disable 0618 // Provides fallback support for [Obsolete] Metadata, Converter and SerializeHandler members.
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate> ISliceTemplate
        {
            get => _ISliceTemplate ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate));
        }
        #pragma warning restore 0618

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate> Create_ISliceTemplate(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ISliceTemplatePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = null,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ISliceTemplatePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate)obj).GradientColor,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "GradientColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate).GetProperty("GradientColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, info0);
            properties[0].IsGetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate)obj).ForecastGradientColor,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastGradientColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate).GetProperty("ForecastGradientColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, info1);
            properties[1].IsGetNullable = false;

            return properties;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        #pragma warning disable 0618 // Provides fallback support for [Obsolete] Metadata, Converter and SerializeHandler members.
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties> LabelProperties
        {
            get => _LabelProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties));
        }
        #pragma warning restore 0618

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties> Create_LabelProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties>
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => LabelPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = LabelPropertiesSerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.LabelProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
