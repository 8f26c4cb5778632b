/*
 * Supplies System.Text.Json metadata for key-value pairs, lists, collections of asset and
 * restriction items, and the DateTime, DateTimeOffset, Guid and JsonDocument types. Each public
 * property asks Options.GetTypeInfo for its type on first read and caches the result in a backing
 * field. Each private Create_ method builds metadata for one type from the options it receives: a
 * runtime custom converter registered in those options takes precedence, and otherwise the type is
 * described through JsonMetadataServices. Either way the result is stamped with this context as
 * OriginatingResolver. Collection handlers write arrays directly and hand each element to that
 * element type's own serialize handler.
 */
namespace ZallaRen.Analytics.PublishedAssetDtoService;
using global::System;
using global::System.Collections.Generic;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;
using global::System.Text.Json.Serialization.Metadata;
using global::ZallaRen.AnalyticsProperties.PublishedAssets;

public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// KeyValuePair has no parameterless constructor, so ObjectCreator is null and deserialization
    /// must go through the parameterized creator. That creator casts args[0] to string and passes
    /// args[1] through as object. For example, reading {"Key":"a","Value":1} fills args with "a"
    /// and the value object, then calls new KeyValuePair("a", value).
    /// </summary>
    private JsonTypeInfo<KeyValuePair<string, object>> Create_KeyValuePairStringObject(JsonSerializerOptions options)
    {
        // When the options hold a converter for KeyValuePair<string, object>, its type info is
        // used unchanged and none of the metadata below is built.
        if (!TryGetTypeInfoForRuntimeCustomConverter<KeyValuePair<string, object>>(options, out JsonTypeInfo<KeyValuePair<string, object>> objectInfo))
        {
            // SerializeHandler stays null, so writing goes through the property metadata instead
            // of a direct writer. The constructor parameter positions must line up with the args
            // indexes used by the creator.
            JsonObjectInfoValues<KeyValuePair<string, object>> objectInfo2 = new()
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => new KeyValuePair<string, object>((string)args[0], args[1]),
                PropertyMetadataInitializer = _ => KeyValuePairStringObjectPropInit(options),
                ConstructorParameterMetadataInitializer = KeyValuePairStringObjectCtorParamInit,
                ConstructorAttributeProviderFactory = static () => typeof(KeyValuePair<string, object>).GetConstructor(
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    new[] { typeof(string), typeof(object) },
                    null),
                SerializeHandler = null
            };

            // The property and constructor-parameter initializers are passed as delegates, so
            // those arrays are only built when the metadata actually needs them.
            objectInfo = JsonMetadataServices.CreateObjectInfo<KeyValuePair<string, object>>(options, objectInfo2);
            // Leaving NumberHandling at its default sets no type-level override, so the
            // NumberHandling from the options applies.
            objectInfo.NumberHandling = default;
        }
        // This runs on both branches, so a converter-based type info is also tied to this context.
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }

    /// <summary>
    /// Builds two read-only descriptors, Key at index 0 and Value at index 1. Both setters are null
    /// because the pair's properties are get-only. Reading therefore fills a pair only through the
    /// constructor parameters, which System.Text.Json matches to these properties by name,
    /// case-insensitively (key to Key, value to Value).
    /// </summary>
    private static JsonPropertyInfo[] KeyValuePairStringObjectPropInit(JsonSerializerOptions options)
    {
        var properties = new JsonPropertyInfo[2];
        // The getter unboxes the incoming object as the pair and returns Key. The attribute
        // provider looks up the public instance Key property of type string by reflection, so any
        // attributes on it can be read.
        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(KeyValuePair<string, object>),
            Converter = null,
            Getter = static (obj) => ((KeyValuePair<string, object>)obj).Key,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Key",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(KeyValuePair<string, object>).GetProperty("Key", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        // Value is declared as object, so System.Text.Json writes it according to the runtime type
        // of the stored value rather than a fixed schema.
        var info1 = new JsonPropertyInfoValues<object>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(KeyValuePair<string, object>),
            Converter = null,
            Getter = static (obj) => ((KeyValuePair<string, object>)obj).Value,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Value",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(KeyValuePair<string, object>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(object), Array.Empty<Type>(), null)
        };

        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        return properties;
    }

    /// <summary>
    /// The order here mirrors the constructor (string key, object value). The Position values 0 and
    /// 1 are the args indexes read by ObjectWithParameterizedConstructorCreator. Neither parameter
    /// has a default, and both accept null.
    /// </summary>
    private static JsonParameterInfoValues[] KeyValuePairStringObjectCtorParamInit() => new JsonParameterInfoValues[]
    {
        new()
        {
            Name = "key",
            ParameterType = typeof(string),
            Position = 0,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true,
        },
        new()
        {
            Name = "value",
            ParameterType = typeof(object),
            Position = 1,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true,
        },
    };
    /// <summary>
    /// The ?? assignment stores the first lookup result, so later reads return the cached value
    /// without calling Options.GetTypeInfo again.
    /// </summary>
    public JsonTypeInfo<List<object>> ListObject
    {
        get => _ListObject ?? (_ListObject = (JsonTypeInfo<List<object>>)Options.GetTypeInfo(typeof(List<object>)));
    }

    /// <summary>
    /// Because the elements are typed object, no direct SerializeHandler is supplied, and writing
    /// goes through the general list metadata.
    /// </summary>
    private JsonTypeInfo<List<object>> Create_ListObject(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<object>>(options, out JsonTypeInfo<List<object>> objectInfo))
        {
            JsonCollectionInfoValues<List<object>> objectInfo2 = new()
            {
                ObjectCreator = static () => new List<object>(),
                SerializeHandler = null
            };

            // ObjectCreator yields an empty list, and deserialization adds elements to it in the
            // order they are read.
            objectInfo = JsonMetadataServices.CreateListInfo<List<object>, object>(options, objectInfo2);
            objectInfo.NumberHandling = default;
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }

    public JsonTypeInfo<List<string>> ListString
    {
        get => _ListString ?? (_ListString = (JsonTypeInfo<List<string>>)Options.GetTypeInfo(typeof(List<string>)));
    }

    /// <summary>
    /// Unlike List&lt;object&gt;, this list has a direct SerializeHandler, since every element is
    /// written the same way, as a string.
    /// </summary>
    private JsonTypeInfo<List<string>> Create_ListString(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<string>>(options, out JsonTypeInfo<List<string>> objectInfo))
        {
            JsonCollectionInfoValues<List<string>> objectInfo2 = new()
            {
                ObjectCreator = static () => new List<string>(),
                SerializeHandler = ListStringSerializeHandler
            };

            objectInfo = JsonMetadataServices.CreateListInfo<List<string>, string>(options, objectInfo2);
            objectInfo.NumberHandling = default;
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }

    /// <summary>
    /// A null list becomes a JSON null. Otherwise the elements are written in index order as
    /// strings; a null element is written by WriteStringValue as a JSON null. For example, a list
    /// of "a" and null becomes ["a",null].
    /// </summary>
    private void ListStringSerializeHandler(Utf8JsonWriter writer, List<string>? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();
        // Indexing by Count walks the list in order without allocating an enumerator.
        for (int i = 0; i < value.Count; i++)
        {
            writer.WriteStringValue(value[i]);
        }

        writer.WriteEndArray();
    }
    public JsonTypeInfo<global::System.Collections.ObjectModel.Collection<AssetPage>> CollectionAssetPage
    {
        get => _CollectionAssetPage ?? (_CollectionAssetPage = (JsonTypeInfo<global::System.Collections.ObjectModel.Collection<AssetPage>>)Options.GetTypeInfo(typeof(global::System.Collections.ObjectModel.Collection<AssetPage>)));
    }

    /// <summary>
    /// Collection&lt;T&gt; is described through CreateIListInfo, so it is read and filled through
    /// its IList&lt;T&gt; surface, starting from the empty instance made by ObjectCreator.
    /// </summary>
    private JsonTypeInfo<global::System.Collections.ObjectModel.Collection<AssetPage>> Create_CollectionAssetPage(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.ObjectModel.Collection<AssetPage>>(options, out JsonTypeInfo<global::System.Collections.ObjectModel.Collection<AssetPage>> objectInfo))
        {
            JsonCollectionInfoValues<global::System.Collections.ObjectModel.Collection<AssetPage>> objectInfo2 = new()
            {
                ObjectCreator = static () => new global::System.Collections.ObjectModel.Collection<AssetPage>(),
                SerializeHandler = CollectionAssetPageSerializeHandler
            };

            objectInfo = JsonMetadataServices.CreateIListInfo<global::System.Collections.ObjectModel.Collection<AssetPage>, AssetPage>(options, objectInfo2);
            objectInfo.NumberHandling = default;
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }

    /// <summary>
    /// Null gives a JSON null, and an empty collection gives []. Each element is passed to
    /// AssetPageSerializeHandler, which decides how that element (including a null one) is written.
    /// </summary>
    private void CollectionAssetPageSerializeHandler(Utf8JsonWriter writer, global::System.Collections.ObjectModel.Collection<AssetPage>? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
        }
        else
        {
            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                AssetPageSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }
    }
    public JsonTypeInfo<global::System.Collections.ObjectModel.Collection<ChartResource>> CollectionChartResource
    {
        get => _CollectionChartResource ?? (_CollectionChartResource = (JsonTypeInfo<global::System.Collections.ObjectModel.Collection<ChartResource>>)Options.GetTypeInfo(typeof(global::System.Collections.ObjectModel.Collection<ChartResource>)));
    }

    /// <summary>
    /// Same shape as Create_CollectionAssetPage, with ChartResource as the element type and
    /// CollectionChartResourceSerializeHandler as the writer.
    /// </summary>
    private JsonTypeInfo<global::System.Collections.ObjectModel.Collection<ChartResource>> Create_CollectionChartResource(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.ObjectModel.Collection<ChartResource>>(options, out JsonTypeInfo<global::System.Collections.ObjectModel.Collection<ChartResource>> objectInfo))
        {
            JsonCollectionInfoValues<global::System.Collections.ObjectModel.Collection<ChartResource>> objectInfo2 = new()
            {
                ObjectCreator = static () => new global::System.Collections.ObjectModel.Collection<ChartResource>(),
                SerializeHandler = CollectionChartResourceSerializeHandler
            };

            objectInfo = JsonMetadataServices.CreateIListInfo<global::System.Collections.ObjectModel.Collection<ChartResource>, ChartResource>(options, objectInfo2);
            objectInfo.NumberHandling = default;
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }

    /// <summary>
    /// Writes an array in index order and delegates every element to ChartResourceSerializeHandler;
    /// a null collection becomes a JSON null.
    /// </summary>
    private void CollectionChartResourceSerializeHandler(Utf8JsonWriter writer, global::System.Collections.ObjectModel.Collection<ChartResource>? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
        }
        else
        {
            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                ChartResourceSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }
    }
    public JsonTypeInfo<global::System.Collections.ObjectModel.Collection<string>> CollectionString
    {
        get => _CollectionString ?? (_CollectionString = (JsonTypeInfo<global::System.Collections.ObjectModel.Collection<string>>)Options.GetTypeInfo(typeof(global::System.Collections.ObjectModel.Collection<string>)));
    }

    /// <summary>
    /// Follows the same pattern as the other Collection&lt;T&gt; builders, with a direct string
    /// writer attached.
    /// </summary>
    private JsonTypeInfo<global::System.Collections.ObjectModel.Collection<string>> Create_CollectionString(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.ObjectModel.Collection<string>>(options, out JsonTypeInfo<global::System.Collections.ObjectModel.Collection<string>> objectInfo))
        {
            JsonCollectionInfoValues<global::System.Collections.ObjectModel.Collection<string>> objectInfo2 = new()
            {
                ObjectCreator = static () => new global::System.Collections.ObjectModel.Collection<string>(),
                SerializeHandler = CollectionStringSerializeHandler
            };

            objectInfo = JsonMetadataServices.CreateIListInfo<global::System.Collections.ObjectModel.Collection<string>, string>(options, objectInfo2);
            objectInfo.NumberHandling = default;
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }

    /// <summary>
    /// Works like ListStringSerializeHandler, covering a null collection, an empty one that writes
    /// [] and null elements that write null.
    /// </summary>
    private void CollectionStringSerializeHandler(Utf8JsonWriter writer, global::System.Collections.ObjectModel.Collection<string>? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();
        for (int i = 0; i < value.Count; i++)
        {
            writer.WriteStringValue(value[i]);
        }

        writer.WriteEndArray();
    }
    public JsonTypeInfo<global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> ObservableCollectionListRestrictionItem
    {
        get => _ObservableCollectionListRestrictionItem ?? (_ObservableCollectionListRestrictionItem = (JsonTypeInfo<global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>)Options.GetTypeInfo(typeof(global::System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>)));
    }

    /// <summary>
    /// ObservableCollection&lt;T&gt; is also described as an IList&lt;T&gt;. Deserialization adds
    /// items one at a time to the new instance from ObjectCreator.
    /// </summary>
    private JsonTypeInfo<global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> Create_ObservableCollectionListRestrictionItem(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>(options, out JsonTypeInfo<global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> objectInfo))
        {
            JsonCollectionInfoValues<global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> objectInfo2 = new()
            {
                ObjectCreator = static () => new global::System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>(),
                SerializeHandler = ObservableCollectionListRestrictionItemSerializeHandler
            };

            objectInfo = JsonMetadataServices.CreateIListInfo<global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>, global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>(options, objectInfo2);
            objectInfo.NumberHandling = default;
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }

    /// <summary>
    /// Each item goes through ListRestrictionItemSerializeHandler inside one array, and a null
    /// collection is written as a JSON null.
    /// </summary>
    private void ObservableCollectionListRestrictionItemSerializeHandler(Utf8JsonWriter writer, global::System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();
        for (int i = 0; i < value.Count; i++)
        {
            ListRestrictionItemSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }
    public JsonTypeInfo<DateTime> DateTime
    {
        get => _DateTime ?? (_DateTime = (JsonTypeInfo<DateTime>)Options.GetTypeInfo(typeof(DateTime)));
    }

    /// <summary>
    /// DateTime is a single JSON value with no properties, so only a value converter is needed.
    /// Here that is the built-in DateTimeConverter, which reads and writes ISO 8601 strings.
    /// </summary>
    private JsonTypeInfo<DateTime> Create_DateTime(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DateTime>(options, out JsonTypeInfo<DateTime> objectInfo))
        {
            objectInfo = JsonMetadataServices.CreateValueInfo<DateTime>(options, JsonMetadataServices.DateTimeConverter);
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }
    public JsonTypeInfo<DateTime?> NullableDateTime
    {
        get => _NullableDateTime ?? (_NullableDateTime = (JsonTypeInfo<DateTime?>)Options.GetTypeInfo(typeof(DateTime?)));
    }

    /// <summary>
    /// GetNullableConverter resolves the DateTime converter from the options and wraps it, so a
    /// JSON null maps to null and any other value goes through that DateTime converter.
    /// </summary>
    private JsonTypeInfo<DateTime?> Create_NullableDateTime(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DateTime?>(options, out JsonTypeInfo<DateTime?> objectInfo))
        {
            global::System.Text.Json.Serialization.JsonConverter<DateTime?> converter = JsonMetadataServices.GetNullableConverter<DateTime>(options);
            objectInfo = JsonMetadataServices.CreateValueInfo<DateTime?>(options, converter);
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }
    public JsonTypeInfo<DateTimeOffset> DateTimeOffset
    {
        get => _DateTimeOffset ?? (_DateTimeOffset = (JsonTypeInfo<DateTimeOffset>)Options.GetTypeInfo(typeof(DateTimeOffset)));
    }

    /// <summary>
    /// Uses the built-in DateTimeOffset converter, which keeps the offset in the ISO 8601 text.
    /// </summary>
    private JsonTypeInfo<DateTimeOffset> Create_DateTimeOffset(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DateTimeOffset>(options, out JsonTypeInfo<DateTimeOffset> objectInfo))
        {
            objectInfo = JsonMetadataServices.CreateValueInfo<DateTimeOffset>(options, JsonMetadataServices.DateTimeOffsetConverter);
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }
    public JsonTypeInfo<DateTimeOffset?> NullableDateTimeOffset
    {
        get => _NullableDateTimeOffset ?? (_NullableDateTimeOffset = (JsonTypeInfo<DateTimeOffset?>)Options.GetTypeInfo(typeof(DateTimeOffset?)));
    }

    /// <summary>
    /// Wraps the DateTimeOffset converter found in the options so that JSON null maps to a null
    /// DateTimeOffset?.
    /// </summary>
    private JsonTypeInfo<DateTimeOffset?> Create_NullableDateTimeOffset(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DateTimeOffset?>(options, out JsonTypeInfo<DateTimeOffset?> objectInfo))
        {
            global::System.Text.Json.Serialization.JsonConverter<DateTimeOffset?> converter = JsonMetadataServices.GetNullableConverter<DateTimeOffset>(options);
            objectInfo = JsonMetadataServices.CreateValueInfo<DateTimeOffset?>(options, converter);
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }
    public JsonTypeInfo<Guid> Guid
    {
        get => _Guid ?? (_Guid = (JsonTypeInfo<Guid>)Options.GetTypeInfo(typeof(Guid)));
    }

    /// <summary>
    /// Guid values go through the built-in GuidConverter, which reads and writes them as JSON
    /// strings.
    /// </summary>
    private JsonTypeInfo<Guid> Create_Guid(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Guid>(options, out JsonTypeInfo<Guid> objectInfo))
        {
            objectInfo = JsonMetadataServices.CreateValueInfo<Guid>(options, JsonMetadataServices.GuidConverter);
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }
    public JsonTypeInfo<JsonDocument> JsonDocument
    {
        get => _JsonDocument ?? (_JsonDocument = (JsonTypeInfo<JsonDocument>)Options.GetTypeInfo(typeof(JsonDocument)));
    }

    /// <summary>
    /// JsonDocumentConverter parses the JSON value at the reader into a JsonDocument on read and
    /// writes its root element on write. The JsonDocument it returns is IDisposable and must be
    /// disposed by whoever receives it.
    /// </summary>
    private JsonTypeInfo<JsonDocument> Create_JsonDocument(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<JsonDocument>(options, out JsonTypeInfo<JsonDocument> objectInfo))
        {
            objectInfo = JsonMetadataServices.CreateValueInfo<JsonDocument>(options, JsonMetadataServices.JsonDocumentConverter);
        }
        objectInfo.OriginatingResolver = this;
        return objectInfo;
    }
    /// <summary>
    /// Returns the cached metadata for JsonDocument arrays after the first Options.GetTypeInfo
    /// lookup, like the other properties.
    /// </summary>
    public JsonTypeInfo<JsonDocument[]> JsonDocumentArray
    {
        get => _JsonDocumentArray ?? (_JsonDocumentArray = (JsonTypeInfo<JsonDocument[]>)Options.GetTypeInfo(typeof(JsonDocument[])));
    }
}
