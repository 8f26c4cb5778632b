/*
 * Builds System.Text.Json metadata for MetaAttributeCollection, arrays of it, the
 * ObservationProperties enum and the ObservationValue object. Each Create_ method first checks
 * TryGetTypeInfoForRuntimeCustomConverter, and builds its own metadata only when that check finds
 * no converter. Whichever way the info is obtained, it is stamped with this context as its
 * OriginatingResolver. The public properties resolve their info once through Options.GetTypeInfo
 * and keep it in a backing field. The write handlers call into each other: the array handler
 * writes each collection with the collection handler, which writes each entry with
 * KeyValuePairStringListObjectSerializeHandler.
 */
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection> Create_MetaAttributeCollection(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the check succeeds, jsonTypeInfo already wraps the custom converter, and the
            // collection-building branch is skipped entirely.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.MetaAttributeCollection>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection> jsonTypeInfo))
            {
                var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::ZallaRen.Common.Entities.MetaAttributeCollection>
                {
                    // Reading JSON creates an empty collection here and fills it entry by entry.
                    // The element type is KeyValuePair<string, List<object?>>.
                    ObjectCreator = () => new global::ZallaRen.Common.Entities.MetaAttributeCollection(),
                    SerializeHandler = MetaAttributeCollectionSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection, global::System.Collections.Generic.KeyValuePair<string, global::System.Collections.Generic.List<object?>>>(options, collectionInfo);
                // Null means this type sets no number handling of its own, so the setting on the
                // options applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // Runs on both paths, so info wrapping a custom converter is also tied to this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private void MetaAttributeCollectionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.Common.Entities.MetaAttributeCollection? value)
        {
            // A null collection becomes the JSON literal null rather than an empty array.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Entries are written as elements of a JSON array, not as object properties. A
            // collection with two keys gives an array with two elements, and each element is
            // formatted by the pair handler.
            writer.WriteStartArray();

            foreach (global::System.Collections.Generic.KeyValuePair<string, global::System.Collections.Generic.List<object?>> kvp in value)
            {
                KeyValuePairStringListObjectSerializeHandler(writer, kvp);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// The ??= assignment caches the resolved info, so only the first read goes through
        /// Options.GetTypeInfo.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection[]> MetaAttributeCollectionArray => _MetaAttributeCollectionArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection[]>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection[]));
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection[]> Create_MetaAttributeCollectionArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.MetaAttributeCollection[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection[]> jsonTypeInfo))
            {
                var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::ZallaRen.Common.Entities.MetaAttributeCollection[]>
                {
                    // No creator is given because an array has no parameterless constructor.
                    // CreateArrayInfo handles building the array when reading.
                    ObjectCreator = null,
                    SerializeHandler = MetaAttributeCollectionArraySerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Handles a null array here, while null elements are handled one level down.
        /// </summary>
        private void MetaAttributeCollectionArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.Common.Entities.MetaAttributeCollection[]? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            // A null element is passed on as is, and the collection handler writes it as null. For
            // example, an array holding one collection and one null is written as [[...], null],
            // and an empty array is written as [].
            for (int i = 0; i < value.Length; i++)
            {
                MetaAttributeCollectionSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached the same way as the other properties, so later reads reuse the stored info.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ObservationProperties> ObservationProperties => _ObservationProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ObservationProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.ObservationProperties));
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ObservationProperties> Create_ObservationProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.ObservationProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ObservationProperties> jsonTypeInfo))
            {
                // Without a runtime converter, the enum uses the built-in enum converter. By
                // default that converter writes the underlying integer value rather than the
                // member name.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Entities.ObservationProperties>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Entities.ObservationProperties>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Same lazy caching as the other properties: only the first read calls
        /// Options.GetTypeInfo.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ObservationValue> ObservationValue => _ObservationValue ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ObservationValue>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.ObservationValue));
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ObservationValue> Create_ObservationValue(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.ObservationValue>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ObservationValue> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.Common.Entities.ObservationValue>
                {
                    // Reading uses the parameterless constructor and then sets properties, since
                    // no parameterized constructor creator is supplied.
                    ObjectCreator = () => new global::ZallaRen.Common.Entities.ObservationValue(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ObservationValuePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ObservationValueSerializeHandler
                };

                // Combines the creator, the lazy property initializer and the write handler into
                // the object metadata returned below.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Common.Entities.ObservationValue>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
