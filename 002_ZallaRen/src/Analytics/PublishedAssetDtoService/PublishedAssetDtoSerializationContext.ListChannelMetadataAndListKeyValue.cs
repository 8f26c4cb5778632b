/*
 * Tells System.Text.Json how to read and write ListChannelMetadata, ListKeyValue and ListMetadata
 * through explicit metadata: property tables, constructor-parameter tables and writer routines.
 * Each Create_ method combines a property initializer, a constructor delegate and a serialize
 * handler into a JsonTypeInfo, unless the options already supply a custom converter for that type.
 * Reading builds objects through their parameterized constructors, with JSON members matched to
 * constructor parameters by name and position. Writing can use the SerializeHandler methods
 * instead, and these nest: ListChannelMetadata calls the ListKeyValue handler, which passes its
 * set to the serializer. The public accessors cache each resolved JsonTypeInfo in a field on first
 * use.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.PublishedAssets;

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the six property descriptors for ListChannelMetadata. Their order matches
        /// ListChannelMetadataCtorParamInit, so KeyValue pairs with keyValue at position 0 and
        /// IsInputError pairs with isInputError at position 5. Values that are read reach the
        /// object through the constructor, not through these setters.
        /// </summary>
        private static JsonPropertyInfo[] ListChannelMetadataPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[6];

            // KeyValue has no setter, so a value read for it can only arrive through the keyValue
            // constructor argument. AttributeProviderFactory looks the property up by reflection
            // only when its attributes are requested.
            var info0 = new JsonPropertyInfoValues<global::ZallaRen.Common.Entities.ListKeyValue>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ListChannelMetadata),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.ListChannelMetadata)obj).KeyValue,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "KeyValue",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListChannelMetadata).GetProperty("KeyValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::ZallaRen.Common.Entities.ListKeyValue), Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.ListKeyValue>(options, info0);
            // Marks the getter's type as non-nullable. The serializer checks this flag when the
            // options respect nullable annotations.
            properties[0].IsGetNullable = false;

            // Description, ResultMeta and Error are given a setter that always throws
            // InvalidOperationException because they are init-only. Any attempt to assign them
            // after construction fails, so their values must come through the constructor
            // arguments.
            var info1 = new JsonPropertyInfoValues<string?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ListChannelMetadata),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.ListChannelMetadata)obj).Description,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListChannelMetadata).GetProperty("Description", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info1);

            // ListMeta, like KeyValue and IsInputError, has no setter. A value read for it is kept
            // only through the listMeta constructor parameter.
            var info2 = new JsonPropertyInfoValues<global::ZallaRen.Common.Entities.MetaAttributeCollection?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ListChannelMetadata),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.ListChannelMetadata)obj).ListMeta,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ListMeta",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListChannelMetadata).GetProperty("ListMeta", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection), Array.Empty<Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection?>(options, info2);

            var info3 = new JsonPropertyInfoValues<global::ZallaRen.Common.Entities.MetaAttributeCollection?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ListChannelMetadata),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.ListChannelMetadata)obj).ResultMeta,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ResultMeta",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListChannelMetadata).GetProperty("ResultMeta", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection), Array.Empty<Type>(), null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection?>(options, info3);

            var info4 = new JsonPropertyInfoValues<string?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ListChannelMetadata),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.ListChannelMetadata)obj).Error,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Error",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListChannelMetadata).GetProperty("Error", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info4);

            var info5 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ListChannelMetadata),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.ListChannelMetadata)obj).IsInputError,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsInputError",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListChannelMetadata).GetProperty("IsInputError", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Array.Empty<Type>(), null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info5);

            return properties;
        }

        /// <summary>
        /// Writes a ListChannelMetadata directly to the writer in the fixed order KeyValue,
        /// Description, ListMeta, ResultMeta, Error, IsInputError. Each property name comes from a
        /// pre-encoded name field, and a null instance becomes a bare JSON null.
        /// </summary>
        private void ListChannelMetadataSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.Common.Entities.ListChannelMetadata? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                // Returning here means WriteStartObject never runs for a null input, so the writer
                // never receives an unmatched object start.
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_KeyValue);
            // KeyValue is written by the ListKeyValue handler. That handler writes null itself
            // when KeyValue is null, so the property name written on the line before always gets a
            // value.
            ListKeyValueSerializeHandler(writer, value.KeyValue);

            // A null string is written as an explicit JSON null instead of being skipped, so every
            // object carries all six members. For example, Description = null still produces a
            // Description member whose value is null.
            if (value.Description is not null)
            {
                writer.WriteString(PropName_Description, value.Description);
            }
            else
            {
                writer.WriteNull(PropName_Description);
            }

            // For ListMeta and ResultMeta, the name is written here and the value is written by
            // the MetaAttributeCollection handler. This is the same split used for KeyValue.
            writer.WritePropertyName(PropName_ListMeta);
            MetaAttributeCollectionSerializeHandler(writer, value.ListMeta);
            writer.WritePropertyName(PropName_ResultMeta);
            MetaAttributeCollectionSerializeHandler(writer, value.ResultMeta);

            if (value.Error is not null)
            {
                writer.WriteString(PropName_Error, value.Error);
            }
            else
            {
                writer.WriteNull(PropName_Error);
            }

            // IsInputError is a bool and is always written. WriteEndObject then closes the object
            // opened at the start.
            writer.WriteBoolean(PropName_IsInputError, value.IsInputError);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Constructor parameter table for ListChannelMetadata. Position is the index into the
        /// argument array given to the object creator. Each Name must match a property name,
        /// ignoring case (keyValue and KeyValue), so that read values reach the right parameter.
        /// </summary>
        private static JsonParameterInfoValues[] ListChannelMetadataCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues()
            {
                // keyValue and isInputError are marked non-nullable, while the other four accept
                // null. This matches the nullability of the property types in
                // ListChannelMetadataPropInit.
                Name = "keyValue",
                ParameterType = typeof(global::ZallaRen.Common.Entities.ListKeyValue),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = default,
                IsNullable = false,
            },
            new JsonParameterInfoValues()
            {
                Name = "description",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = default,
                IsNullable = true,
            },
            new JsonParameterInfoValues()
            {
                Name = "listMeta",
                ParameterType = typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection),
                Position = 2,
                HasDefaultValue = false,
                DefaultValue = default,
                IsNullable = true,
            },
            new JsonParameterInfoValues()
            {
                Name = "resultMeta",
                ParameterType = typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection),
                Position = 3,
                HasDefaultValue = false,
                DefaultValue = default,
                IsNullable = true,
            },
            new JsonParameterInfoValues()
            {
                Name = "error",
                ParameterType = typeof(string),
                Position = 4,
                HasDefaultValue = false,
                DefaultValue = default,
                IsNullable = true,
            },
            new JsonParameterInfoValues()
            {
                Name = "isInputError",
                ParameterType = typeof(bool),
                Position = 5,
                HasDefaultValue = false,
                DefaultValue = default,
                IsNullable = false,
            }
        };

        /// <summary>
        /// Returns the ListKeyValue metadata. The first call resolves it through
        /// Options.GetTypeInfo and stores it in a field. There is no lock, so two threads racing on
        /// the first call may both resolve it, and the later assignment is the one kept.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Entities.ListKeyValue> ListKeyValue
        {
            get => _ListKeyValue ?? (_ListKeyValue = (JsonTypeInfo<global::ZallaRen.Common.Entities.ListKeyValue>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.ListKeyValue)));
        }

        /// <summary>
        /// Builds the ListKeyValue metadata for the given options. If the options already hold a
        /// custom converter for ListKeyValue, the converter-backed info is returned and the object
        /// description below is never built.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Entities.ListKeyValue> Create_ListKeyValue(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.ListKeyValue>(options, out JsonTypeInfo<global::ZallaRen.Common.Entities.ListKeyValue> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::ZallaRen.Common.Entities.ListKeyValue>
                {
                    // ObjectCreator is null because instances are made only through the
                    // one-argument constructor. args[0] is cast to HashSet<object>, the type
                    // declared at position 0 in ListKeyValueCtorParamInit.
                    // PropertyMetadataInitializer ignores its own argument and uses the options
                    // captured by this method.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.Common.Entities.ListKeyValue((global::System.Collections.Generic.HashSet<object>)args[0]),
                    PropertyMetadataInitializer = _ => ListKeyValuePropInit(options),
                    ConstructorParameterMetadataInitializer = ListKeyValueCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListKeyValue).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[]{ typeof(global::System.Collections.Generic.HashSet<object>) }, null),
                    SerializeHandler = ListKeyValueSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Common.Entities.ListKeyValue>(options, objectInfo);
                // A null NumberHandling sets no per-type override, so number handling follows the
                // options.
                jsonTypeInfo.NumberHandling = null;
            }

            // OriginatingResolver is set after the if-block, so both the converter-backed info and
            // the freshly built info are tagged with this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes the two ListKeyValue properties: Value, which is read through its getter, and
        /// Count, which is excluded.
        /// </summary>
        private static JsonPropertyInfo[] ListKeyValuePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            // Value's getter casts the property to HashSet<object>?. Because there is no setter, a
            // set that is read reaches the object only as the value constructor argument.
            var info0 = new JsonPropertyInfoValues<global::System.Collections.Generic.HashSet<object>?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ListKeyValue),
                Converter = null,
                Getter = static obj => (global::System.Collections.Generic.HashSet<object>?)((global::ZallaRen.Common.Entities.ListKeyValue)obj).Value,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListKeyValue).GetProperty("Value", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.Collections.Generic.HashSet<object>), Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.HashSet<object>?>(options, info0);
            properties[0].IsGetNullable = false;

            // Count has JsonIgnoreCondition.Always and neither a getter nor a setter, so it is
            // never written or read. The serialize handler below omits it too.
            var info1 = new JsonPropertyInfoValues<int>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ListKeyValue),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Count",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListKeyValue).GetProperty("Count", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            return properties;
        }

        /// <summary>
        /// Writes a ListKeyValue as an object with a single Value member, leaving out Count as its
        /// ignore condition requires. A null instance becomes JSON null.
        /// </summary>
        private void ListKeyValueSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.Common.Entities.ListKeyValue? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            // The set is written by JsonSerializer using the HashSetObject metadata, and elements
            // typed as object are written by their runtime type. For example, a set holding 1 and
            // "a" becomes [1,"a"], in the set's enumeration order. The cast is the same one the
            // property getter uses.
            JsonSerializer.Serialize(writer, (global::System.Collections.Generic.HashSet<object>)value.Value, HashSetObject);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Declares a single constructor parameter, marked non-nullable. The name value at position
        /// 0 matches args[0] in the creator and matches the Value property by name, ignoring case.
        /// </summary>
        private static JsonParameterInfoValues[] ListKeyValueCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues()
            {
                Name = "value",
                ParameterType = typeof(global::System.Collections.Generic.HashSet<object>),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = default,
                IsNullable = false,
            }
        };

        /// <summary>
        /// Uses the same lazy, lock-free caching as the ListKeyValue accessor, here for
        /// ListMetadata.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Entities.ListMetadata> ListMetadata
        {
            get => _ListMetadata ?? (_ListMetadata = (JsonTypeInfo<global::ZallaRen.Common.Entities.ListMetadata>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.ListMetadata)));
        }

        /// <summary>
        /// Builds the ListMetadata metadata, again returning the runtime custom converter's info
        /// instead when the options provide one.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Entities.ListMetadata> Create_ListMetadata(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.ListMetadata>(options, out JsonTypeInfo<global::ZallaRen.Common.Entities.ListMetadata> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::ZallaRen.Common.Entities.ListMetadata>
                {
                    // The four arguments are cast in order to MetaAttributeCollection, string,
                    // string and IReadOnlyList<ListChannelMetadata>. Their positions must line up
                    // with ListMetadataCtorParamInit, and ConstructorAttributeProviderFactory
                    // looks up this same four-parameter constructor.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.Common.Entities.ListMetadata((global::ZallaRen.Common.Entities.MetaAttributeCollection)args[0], (string)args[1], (string)args[2], (global::System.Collections.Generic.IReadOnlyList<global::ZallaRen.Common.Entities.ListChannelMetadata>)args[3]),
                    PropertyMetadataInitializer = _ => ListMetadataPropInit(options),
                    ConstructorParameterMetadataInitializer = ListMetadataCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ListMetadata).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[]{ typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection), typeof(string), typeof(string), typeof(global::System.Collections.Generic.IReadOnlyList<global::ZallaRen.Common.Entities.ListChannelMetadata>) }, null),
                    SerializeHandler = ListMetadataSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Common.Entities.ListMetadata>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // As in Create_ListKeyValue, this tag is applied on both paths, including when a
            // custom converter supplied the info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
