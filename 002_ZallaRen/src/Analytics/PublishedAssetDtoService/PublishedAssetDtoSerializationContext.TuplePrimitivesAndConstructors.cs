/*
 * Builds System.Text.Json metadata for JsonDocument arrays, Tuple<int, int>, int, object, string
 * and string arrays, and holds the shared helpers every Create_ method relies on. Each Create_
 * method first asks TryGetTypeInfoForRuntimeCustomConverter whether a converter registered in the
 * options claims the type; only if none does is the metadata built from creators, property
 * initializers and a serialize handler. Public properties such as TupleInt32Int32 fetch their
 * metadata once through Options.GetTypeInfo and cache it in a field, so later reads reuse the same
 * instance. GetTypeInfo routes lookups back through the options.
 */
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    using ZallaRen;
    using ZallaRen.AnalyticsProperties.PublishedAssets;
    using System.Collections.Generic;
    using System.Text.Json.Serialization;

    public partial class PublishedAssetDtoSerializationContext : System.Text.Json.Serialization.JsonSerializerContext
    {
        /// <summary>
        /// Metadata for JsonDocument[]; with no ObjectCreator set here, the array is filled by the
        /// library's built-in array handling and this handler is used only when writing.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Text.Json.JsonDocument[]> Create_JsonDocumentArray(System.Text.Json.JsonSerializerOptions options)
        {
            // A converter from options.Converters that can handle JsonDocument[] replaces all of
            // the metadata below, including the serialize handler.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Text.Json.JsonDocument[]>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Text.Json.JsonDocument[]> jsonTypeInfo))
            {
                System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Text.Json.JsonDocument[]> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = JsonDocumentArraySerializeHandler
                };

                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<global::System.Text.Json.JsonDocument>(options, objectInfo);
                // Left null so no type-level number-handling override applies and the options' own
                // setting governs.
                jsonTypeInfo.NumberHandling = default;
            }

            // Set on both paths, including the runtime converter path, so the metadata always
            // names this context as the resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes a null array as a JSON null; otherwise writes one array whose elements are each
        /// serialized through the context's JsonDocument metadata, so every element goes through
        /// that metadata's converter rather than being written by hand here.
        /// </summary>
        private void JsonDocumentArraySerializeHandler(System.Text.Json.Utf8JsonWriter writer, global::System.Text.Json.JsonDocument[] value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            // Elements are written in index order, so the JSON array keeps the order of the source
            // array.
            for (int i = 0; i < value.Length; i++)
            {
                System.Text.Json.JsonSerializer.Serialize(writer, value[i], JsonDocument);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Lazily resolved through Options, so the first read triggers Create_TupleInt32Int32 and
        /// later reads return the cached field.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Tuple<int, int>> TupleInt32Int32
        {
            get => _TupleInt32Int32 ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Tuple<int, int>>)Options.GetTypeInfo(typeof(global::System.Tuple<int, int>));
        }

        /// <summary>
        /// Tuple&lt;int, int&gt; has no settable properties, so reading goes through its
        /// two-argument constructor with values gathered by parameter position and writing goes
        /// through TupleInt32Int32SerializeHandler.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Tuple<int, int>> Create_TupleInt32Int32(System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Tuple<int, int>>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Tuple<int, int>> jsonTypeInfo))
            {
                // ObjectCreator stays null because there is no parameterless constructor; the
                // parameterized creator receives args in the order given by
                // TupleInt32Int32CtorParamInit, so args[0] is item1 and args[1] is item2.
                System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::System.Tuple<int, int>> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = args => new global::System.Tuple<int, int>((int)args[0], (int)args[1]),
                    PropertyMetadataInitializer = _ => TupleInt32Int32PropInit(options),
                    ConstructorParameterMetadataInitializer = TupleInt32Int32CtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(global::System.Tuple<int, int>).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new global::System.Type[] { typeof(int), typeof(int) }, null),
                    SerializeHandler = TupleInt32Int32SerializeHandler
                };

                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::System.Tuple<int, int>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes Item1 and Item2 as read-only properties: each has a getter and a null setter,
        /// so values can reach a new tuple only through the constructor.
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TupleInt32Int32PropInit(System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Tuple<int, int>),
                Converter = null,
                Getter = static obj => ((global::System.Tuple<int, int>)obj).Item1,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Item1",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::System.Tuple<int, int>).GetProperty("Item1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null)
            };

            // The array index here is the property order the metadata reports, Item1 first and
            // then Item2.
            properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Tuple<int, int>),
                Converter = null,
                Getter = static obj => ((global::System.Tuple<int, int>)obj).Item2,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Item2",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::System.Tuple<int, int>).GetProperty("Item2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            return properties;
        }

        /// <summary>
        /// Fast path used when writing: a null tuple becomes JSON null, and Tuple.Create(3, 7)
        /// becomes {"Item1":3,"Item2":7}, using the precomputed property names.
        /// </summary>
        private void TupleInt32Int32SerializeHandler(System.Text.Json.Utf8JsonWriter writer, global::System.Tuple<int, int> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteNumber(PropName_Item1, value.Item1);
            writer.WriteNumber(PropName_Item2, value.Item2);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lists the constructor parameters whose names, matched to the properties Item1 and Item2
        /// without regard to case, let a JSON object such as {"Item1":3,"Item2":7} be turned into
        /// new Tuple&lt;int, int&gt;(3, 7).
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] TupleInt32Int32CtorParamInit()
        {
            return
            [
                new()
                {
                    // Neither parameter has a default value, so both numbers must be supplied for
                    // the constructor to receive meaningful values.
                    Name = "item1",
                    ParameterType = typeof(int),
                    Position = 0,
                    HasDefaultValue = false,
                    DefaultValue = default,
                    IsNullable = false,
                },
                new()
                {
                    Name = "item2",
                    ParameterType = typeof(int),
                    Position = 1,
                    HasDefaultValue = false,
                    DefaultValue = default,
                    IsNullable = false,
                },
            ];
        }

        /// <summary>
        /// Cached int metadata, resolved on first access through Options.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> Int32
        {
            get => _Int32 ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<int>)Options.GetTypeInfo(typeof(int));
        }

        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> Create_Int32(System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<int>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> jsonTypeInfo))
            {
                // customConverter is always null here, so unless options supply a converter for
                // int the built-in Int32Converter is used.
                System.Text.Json.Serialization.JsonConverter<int> customConverter = null;
                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<int>(options, customConverter ?? System.Text.Json.Serialization.Metadata.JsonMetadataServices.Int32Converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Cached object metadata, resolved on first access through Options.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<object> Object
        {
            get => _Object ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<object>)Options.GetTypeInfo(typeof(object));
        }

        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<object> Create_Object(System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<object>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<object> jsonTypeInfo))
            {
                // Always null, so the built-in ObjectConverter is used whenever options don't
                // register a converter for object.
                System.Text.Json.Serialization.JsonConverter<object> customConverter = null;
                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<object>(options, customConverter ?? System.Text.Json.Serialization.Metadata.JsonMetadataServices.ObjectConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Cached string metadata, resolved on first access through Options.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<string> String
        {
            get => _String ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<string>)Options.GetTypeInfo(typeof(string));
        }

        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<string> Create_String(System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<string>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<string> jsonTypeInfo))
            {
                // Always null, so the built-in StringConverter is used whenever options don't
                // register a converter for string.
                System.Text.Json.Serialization.JsonConverter<string> customConverter = null;
                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<string>(options, customConverter ?? System.Text.Json.Serialization.Metadata.JsonMetadataServices.StringConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Cached string[] metadata, resolved on first access through Options.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<string[]> StringArray
        {
            get => _StringArray ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<string[]>)Options.GetTypeInfo(typeof(string[]));
        }

        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<string[]> Create_StringArray(System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<string[]>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<string[]> jsonTypeInfo))
            {
                System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<string[]> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = StringArraySerializeHandler
                };

                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<string>(options, objectInfo);
                jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes a null array as JSON null, otherwise each element as a JSON string value in index
        /// order; an empty array becomes [].
        /// </summary>
        private void StringArraySerializeHandler(System.Text.Json.Utf8JsonWriter writer, string[] value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Length; i++)
            {
                writer.WriteStringValue(value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Default options for this context come from the shared static s_defaultOptions, so every
        /// instance built without options starts from the same settings.
        /// </summary>
        protected override global::System.Text.Json.JsonSerializerOptions GeneratedSerializerOptions { get; } = s_defaultOptions;
        /// <summary>
        /// Passing null lets the base context work from GeneratedSerializerOptions instead of
        /// caller-supplied options.
        /// </summary>
        public PublishedAssetDtoSerializationContext() : base(null) { }
        /// <summary>
        /// Caller-supplied options are handed to the base context, which then resolves metadata
        /// against them.
        /// </summary>
        public PublishedAssetDtoSerializationContext(global::System.Text.Json.JsonSerializerOptions options) : base(options) { }
        /// <summary>
        /// Returns true with value metadata wrapping the matching runtime converter, or false with
        /// null metadata, which tells each Create_ method to build its own object, array or value
        /// metadata.
        /// </summary>
        private static bool TryGetTypeInfoForRuntimeCustomConverter<TJsonMetadataType>(global::System.Text.Json.JsonSerializerOptions options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<TJsonMetadataType> jsonTypeInfo)
        {
            System.Text.Json.Serialization.JsonConverter converter = GetRuntimeConverterForType(typeof(TJsonMetadataType), options);
            if (converter != null)
            {
                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<TJsonMetadataType>(options, converter);
                return true;
            }

            jsonTypeInfo = null;
            return false;
        }

        /// <summary>
        /// Scans options.Converters in list order and returns the first converter whose CanConvert
        /// accepts the type, so when two converters match, the earlier one wins; returns null when
        /// none match or the list is empty.
        /// </summary>
        private static System.Text.Json.Serialization.JsonConverter GetRuntimeConverterForType(global::System.Type type, global::System.Text.Json.JsonSerializerOptions options)
        {
            for (int i = 0; i < options.Converters.Count; i++)
            {
                System.Text.Json.Serialization.JsonConverter? converter = options.Converters[i];
                // The null-conditional check skips null entries in the converter list instead of
                // throwing.
                if (converter?.CanConvert(type) == true)
                {
                    // CanConvert has just been checked, so the second check inside ExpandConverter
                    // is turned off.
                    return ExpandConverter(type, converter, options, validateCanConvert: false);
                }
            }

            return null;
        }

        /// <summary>
        /// Turns a converter into one that can be used directly: an ordinary converter is returned
        /// unchanged, while a factory is asked to create the converter for this type.
        /// </summary>
        private static System.Text.Json.Serialization.JsonConverter ExpandConverter(global::System.Type type, System.Text.Json.Serialization.JsonConverter converter, global::System.Text.Json.JsonSerializerOptions options, bool validateCanConvert = true)
        {
            // Only applies when validateCanConvert is true; an incompatible converter throws
            // InvalidOperationException naming both the converter and the type.
            if (validateCanConvert && !converter.CanConvert(type))
            {
                throw new System.InvalidOperationException($"The converter '{converter.GetType()}' is not compatible with the type '{type}'.");
            }

            if (converter is System.Text.Json.Serialization.JsonConverterFactory factory)
            {
                converter = factory.CreateConverter(type, options)!;
                // A factory must return a concrete converter; null or another factory would leave
                // nothing that can read or write the type, so both cases throw.
                if (converter is null || converter is System.Text.Json.Serialization.JsonConverterFactory)
                {
                    throw new System.InvalidOperationException($"The converter '{factory.GetType()}' cannot return null or a JsonConverterFactory instance.");
                }
            }

            return converter;
        }

        /// <inheritdoc/>
        public override System.Text.Json.Serialization.Metadata.JsonTypeInfo? GetTypeInfo(global::System.Type type)
        {
            // Resolves through the options' own lookup, so the result comes from the resolver
            // chain the options are set up with; when the type can't be resolved the out value
            // stays null and null is returned instead of an exception.
            Options.TryGetTypeInfo(type, out System.Text.Json.Serialization.Metadata.JsonTypeInfo? info);
            return info;
        }
    }
}
