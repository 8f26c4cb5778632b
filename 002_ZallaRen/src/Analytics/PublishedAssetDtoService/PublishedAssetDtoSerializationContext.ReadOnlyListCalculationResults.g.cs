#nullable enable annotations
#nullable disable warnings

// Suppress warnings about [Obsolete] member usage in generated code.
#pragma warning disable CS0612, CS0618

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Analyses.Regression;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
    using global::ZallaRen.AnalyticsProperties.PublishedAssets;
    using global::ZallaRen.Common.Entities;
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class PublishedAssetDtoSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private static JsonParameterInfoValues[] ReadOnlyChannelCalculationResultCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                Name = "id",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "settingsId",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "description",
                ParameterType = typeof(string),
                Position = 2,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "errorMessage",
                ParameterType = typeof(string),
                Position = 3,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = true
            },
            new JsonParameterInfoValues
            {
                Name = "metaAttributes",
                ParameterType = typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection),
                Position = 4,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = true
            },
            new JsonParameterInfoValues
            {
                Name = "series",
                ParameterType = typeof(global::ZallaRen.Common.Entities.Series),
                Position = 5,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = true
            },
            new JsonParameterInfoValues
            {
                Name = "isOrdinal",
                ParameterType = typeof(bool),
                Position = 6,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "listId",
                ParameterType = typeof(string),
                Position = 7,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = true
            }
        };

        /// <summary>
        /// Defines a <seealso cref="JsonTypeInfo{T}"/> for <seealso cref="global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult> ReadOnlyListCalculationResult
        {
            get => _ReadOnlyListCalculationResult ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult> Create_ReadOnlyListCalculationResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult((global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>)args[0]),
                    PropertyMetadataInitializer = _ => ReadOnlyListCalculationResultPropInit(options),
                    ConstructorParameterMetadataInitializer = ReadOnlyListCalculationResultCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[]{typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>)}, null),
                    SerializeHandler = ReadOnlyListCalculationResultSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static JsonPropertyInfo[] ReadOnlyListCalculationResultPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];
            var info0 = new JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                PropertyName = "ListChannelCalculationResults",
                AttributeProviderFactory = static () => null
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info0);
            properties[0].IsGetNullable = false;

            var info1 = new JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult)obj).Lists,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("The member 'ReadOnlyListCalculationResult.Lists' has been annotated with the JsonIncludeAttribute but is not visible to the source generator."),
                IgnoreCondition = null,
                HasJsonInclude = true,
                PropertyName = "Lists",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult).GetProperty("Lists", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>>(options, info1);
            properties[1].IsGetNullable = false;

            return properties;
        }

        private void ReadOnlyListCalculationResultSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Lists);
            DictionaryStringReadOnlyListChannelCalculationResultSerializeHandler(writer, value.Lists);
            writer.WriteEndObject();
        }
        private static JsonParameterInfoValues[] ReadOnlyListCalculationResultCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                Name = "lists",
                ParameterType = typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        };

        /// <summary>
        /// Defines a <seealso cref="JsonTypeInfo{T}"/> for <seealso cref="global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult> ReadOnlyListChannelCalculationResult
        {
            get => _ReadOnlyListChannelCalculationResult ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult> Create_ReadOnlyListChannelCalculationResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult((string)args[0], (string)args[1], (global::System.Collections.Generic.IReadOnlyList<string>)args[2], (global::ZallaRen.Common.Entities.ListMetadata)args[3], (bool)args[4]),
                    PropertyMetadataInitializer = _ => ReadOnlyListChannelCalculationResultPropInit(options),
                    ConstructorParameterMetadataInitializer = ReadOnlyListChannelCalculationResultCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[]{typeof(string), typeof(string), typeof(global::System.Collections.Generic.IReadOnlyList<string>), typeof(global::ZallaRen.Common.Entities.ListMetadata), typeof(bool)}, null),
                    SerializeHandler = ReadOnlyListChannelCalculationResultSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static JsonPropertyInfo[] ReadOnlyListChannelCalculationResultPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[5];
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult)obj).Id,
                Setter = null,
                IgnoreCondition = null,
                PropertyName = "Id",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult).GetProperty("Id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            properties[0].IsGetNullable = false;

            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult)obj).Description,
                Setter = null,
                IgnoreCondition = null,
                PropertyName = "Description",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            properties[1].IsGetNullable = false;

            var info2 = new JsonPropertyInfoValues<global::System.Collections.Generic.IReadOnlyList<string>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult)obj).ChannelIds,
                Setter = null,
                IgnoreCondition = null,
                PropertyName = "ChannelIds",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult).GetProperty("ChannelIds", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.IReadOnlyList<string>), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.IReadOnlyList<string>>(options, info2);
            properties[2].IsGetNullable = false;

            var info3 = new JsonPropertyInfoValues<global::ZallaRen.Common.Entities.ListMetadata>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult)obj).ListMeta,
                Setter = null,
                IgnoreCondition = null,
                PropertyName = "ListMeta",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult).GetProperty("ListMeta", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Entities.ListMetadata), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.ListMetadata>(options, info3);
            properties[3].IsGetNullable = false;

            var info4 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult)obj).IsOrdinal,
                Setter = null,
                IgnoreCondition = null,
                PropertyName = "IsOrdinal",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult).GetProperty("IsOrdinal", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);

            return properties;
        }

        private void ReadOnlyListChannelCalculationResultSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_Id, value.Id);
            writer.WriteString(PropName_Description, value.Description);
            writer.WritePropertyName(PropName_ChannelIds);
            IReadOnlyListStringSerializeHandler(writer, value.ChannelIds);
            writer.WritePropertyName(PropName_ListMeta);
            ListMetadataSerializeHandler(writer, value.ListMeta);
            writer.WriteBoolean(PropName_IsOrdinal, value.IsOrdinal);
            writer.WriteEndObject();
        }
        private static JsonParameterInfoValues[] ReadOnlyListChannelCalculationResultCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                Name = "id",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "description",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "channelIds",
                ParameterType = typeof(global::System.Collections.Generic.IReadOnlyList<string>),
                Position = 2,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "listMeta",
                ParameterType = typeof(global::ZallaRen.Common.Entities.ListMetadata),
                Position = 3,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "isOrdinal",
                ParameterType = typeof(bool),
                Position = 4,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        };

        /// <summary>
        /// Defines a <seealso cref="JsonTypeInfo{T}"/> for <seealso cref="global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod> SeasonalAdjustmentMethod
        {
            get => _SeasonalAdjustmentMethod ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod> Create_SeasonalAdjustmentMethod(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines a <seealso cref="JsonTypeInfo{T}"/> for <seealso cref="global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction> SeasonalAdjustmentMethodRestriction
        {
            get => _SeasonalAdjustmentMethodRestriction ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction));
        }
    }
}
#pragma warning restore CS0612, CS0618
