namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::ZallaRen.AnalyticsProperties;
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using global::ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using global::ZallaRen.AnalyticsProperties.Variables;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Collections;
    using global::ZallaRen.Common.Translations;
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Runtime.CompilerServices;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, IJsonTypeInfoResolver
    {
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] VariableRestrictionPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[1];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            return properties;
        }

        /// <summary>
        /// The <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo"/> for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.VariableType"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType> VariableType
        {
            get => _VariableType ?? (_VariableType = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType)));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType> Create_VariableType(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// The <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo"/> for <see cref="global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties> AnalysisChannelProperties
        {
            get => _AnalysisChannelProperties ?? (_AnalysisChannelProperties = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties)));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties> Create_AnalysisChannelProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties((string)args[0], (global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>)args[1]),
                    PropertyMetadataInitializer = _ => AnalysisChannelPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = AnalysisChannelPropertiesCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, [typeof(string), typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>)], null),
                    SerializeHandler = AnalysisChannelPropertiesSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] AnalysisChannelPropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties)obj).Id,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties).GetProperty("Id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[0].IsGetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase),
                Converter = null,
                Getter = static obj => (global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>)((global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)obj).ManuscriptPropertyStore,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ManuscriptPropertyStore",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase).GetProperty("ManuscriptPropertyStore", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>), global::System.Type.EmptyTypes, null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)obj).Channels,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Channels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase).GetProperty("Channels", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>), global::System.Type.EmptyTypes, null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            properties[2].IsGetNullable = false;

            return properties;
        }

        private void AnalysisChannelPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteString(PropName_Id, value.Id);
            writer.WritePropertyName(PropName_ManuscriptPropertyStore);
            global::System.Text.Json.JsonSerializer.Serialize(writer, (global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>)((global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)value).ManuscriptPropertyStore, ImmutableSearchTreeStringObject);
            writer.WritePropertyName(PropName_Channels);
            IEnumerableAnalysisChannelPropertiesSerializeHandler(writer, ((global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)value).Channels);

            writer.WriteEndObject();
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] AnalysisChannelPropertiesCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "id",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "manuscriptPropertyStore",
                ParameterType = typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
        };

        /// <summary>
        /// The <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo"/> for <see cref="global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText> DescriptionWithHelpText
        {
            get => _DescriptionWithHelpText ?? (_DescriptionWithHelpText = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText>)Options.GetTypeInfo(typeof(global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText)));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText> Create_DescriptionWithHelpText(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText((string)args[0], (string)args[1]),
                    PropertyMetadataInitializer = _ => DescriptionWithHelpTextPropInit(options),
                    ConstructorParameterMetadataInitializer = DescriptionWithHelpTextCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, [typeof(string), typeof(string)], null),
                    SerializeHandler = DescriptionWithHelpTextSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Utilities.ValueDescription.DescriptionWithHelpText>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
