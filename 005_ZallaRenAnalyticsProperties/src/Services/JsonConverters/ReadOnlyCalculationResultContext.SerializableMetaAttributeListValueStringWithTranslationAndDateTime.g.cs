#nullable enable annotations

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::System.Runtime.CompilerServices;
    using global::System;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Json;
    using global::System.Collections.Generic;
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using global::ZallaRen.AnalyticsProperties.Variables;
    using global::ZallaRen.Common.Translations;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private JsonTypeInfo<SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>> Create_SerializableMetaAttributeListValueStringWithTranslation(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>>(options, out JsonTypeInfo<SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>> jsonTypeInfo))
            {
                JsonObjectInfoValues<SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>((string)args[0], (global::System.Collections.Generic.List<global::ZallaRen.Common.Translations.StringWithTranslation>)args[1]),
                    PropertyMetadataInitializer = _ => SerializableMetaAttributeListValueStringWithTranslationPropInit(options),
                    ConstructorParameterMetadataInitializer = SerializableMetaAttributeListValueStringWithTranslationCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, new global::System.Type[] { typeof(string), typeof(global::System.Collections.Generic.List<global::ZallaRen.Common.Translations.StringWithTranslation>) }, null),
                    SerializeHandler = SerializableMetaAttributeListValueStringWithTranslationSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] SerializableMetaAttributeListValueStringWithTranslationPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            var info0 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::ZallaRen.Common.Translations.StringWithTranslation>>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>),
                Converter = null,
                Getter = static (obj) => ((SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>)obj).Value,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Generic.List<global::ZallaRen.Common.Translations.StringWithTranslation>), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::ZallaRen.Common.Translations.StringWithTranslation>>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new JsonPropertyInfoValues<global::System.String>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SerializableMetaAttributeValue),
                Converter = null,
                Getter = static (obj) => ((SerializableMetaAttributeValue)obj).Name,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SerializableMetaAttributeValue).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        private void SerializableMetaAttributeListValueStringWithTranslationSerializeHandler(Utf8JsonWriter writer, SerializableMetaAttributeListValue<global::ZallaRen.Common.Translations.StringWithTranslation>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            ListStringWithTranslationSerializeHandler(writer, value.Value);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteEndObject();
        }

        private static JsonParameterInfoValues[] SerializableMetaAttributeListValueStringWithTranslationCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Name",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new()
            {
                Name = "Value",
                ParameterType = typeof(global::System.Collections.Generic.List<global::ZallaRen.Common.Translations.StringWithTranslation>),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
        };

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<SerializableMetaAttributeListValue<global::System.DateTime>> SerializableMetaAttributeListValueDateTime
        {
            get => _SerializableMetaAttributeListValueDateTime ?? (_SerializableMetaAttributeListValueDateTime = (JsonTypeInfo<SerializableMetaAttributeListValue<global::System.DateTime>>)Options.GetTypeInfo(typeof(SerializableMetaAttributeListValue<global::System.DateTime>)));
        }

        private JsonTypeInfo<SerializableMetaAttributeListValue<global::System.DateTime>> Create_SerializableMetaAttributeListValueDateTime(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<SerializableMetaAttributeListValue<global::System.DateTime>>(options, out JsonTypeInfo<SerializableMetaAttributeListValue<global::System.DateTime>> jsonTypeInfo))
            {
                JsonObjectInfoValues<SerializableMetaAttributeListValue<global::System.DateTime>> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new SerializableMetaAttributeListValue<global::System.DateTime>((string)args[0], (global::System.Collections.Generic.List<global::System.DateTime>)args[1]),
                    PropertyMetadataInitializer = _ => SerializableMetaAttributeListValueDateTimePropInit(options),
                    ConstructorParameterMetadataInitializer = SerializableMetaAttributeListValueDateTimeCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(SerializableMetaAttributeListValue<global::System.DateTime>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, new global::System.Type[] { typeof(string), typeof(global::System.Collections.Generic.List<global::System.DateTime>) }, null),
                    SerializeHandler = SerializableMetaAttributeListValueDateTimeSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SerializableMetaAttributeListValue<global::System.DateTime>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] SerializableMetaAttributeListValueDateTimePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            var info0 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::System.DateTime>>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SerializableMetaAttributeListValue<global::System.DateTime>),
                Converter = null,
                Getter = static (obj) => ((SerializableMetaAttributeListValue<global::System.DateTime>)obj).Value,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SerializableMetaAttributeListValue<global::System.DateTime>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Generic.List<global::System.DateTime>), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::System.DateTime>>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new JsonPropertyInfoValues<global::System.String>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SerializableMetaAttributeValue),
                Converter = null,
                Getter = static (obj) => ((SerializableMetaAttributeValue)obj).Name,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SerializableMetaAttributeValue).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        private void SerializableMetaAttributeListValueDateTimeSerializeHandler(Utf8JsonWriter writer, SerializableMetaAttributeListValue<global::System.DateTime>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            ListDateTimeSerializeHandler(writer, value.Value);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteEndObject();
        }

        private static JsonParameterInfoValues[] SerializableMetaAttributeListValueDateTimeCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Name",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new()
            {
                Name = "Value",
                ParameterType = typeof(global::System.Collections.Generic.List<global::System.DateTime>),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
        };
    }
}
