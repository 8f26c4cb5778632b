/*
 * Supplies System.Text.Json metadata for ObservationValueCollection and PointInTime on this
 * serializer context. Each Create_ method first asks the options for a runtime custom converter,
 * and only when none is registered does it build metadata itself: collection metadata for
 * ObservationValueCollection and object metadata for PointInTime. Either way, the result records
 * this context as its originating resolver.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// Cache behind the PointInTime property. It stays null until that property is first read.
        /// </summary>
        private JsonTypeInfo<PointInTime>? _PointInTime;

        public JsonTypeInfo<ObservationValueCollection> ObservationValueCollection { get; }

        private JsonTypeInfo<ObservationValueCollection> Create_ObservationValueCollection(JsonSerializerOptions options)
        {

            // A converter registered in the options takes precedence. When one is found, the
            // handler below is not attached and only OriginatingResolver is set.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ObservationValueCollection>(options, out JsonTypeInfo<ObservationValueCollection> jsonTypeInfo))
            {
                // No ObjectCreator is supplied. Serialization goes through
                // ObservationValueCollectionSerializeHandler instead.
                JsonCollectionInfoValues<ObservationValueCollection> collectionInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = ObservationValueCollectionSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateIEnumerableInfo<ObservationValueCollection, ObservationValue>(options, collectionInfo);
                // A null NumberHandling leaves number handling to whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }


        /// <summary>
        /// Writes the collection as one JSON array, handing each element to
        /// ObservationValueSerializeHandler rather than looking up element metadata.
        /// </summary>
        private void ObservationValueCollectionSerializeHandler(Utf8JsonWriter writer, ObservationValueCollection? value)
        {
            // A null collection becomes JSON null, never an empty array.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            // An empty collection still produces "[]", because the start and end tokens are
            // written around a loop that runs zero times.
            writer.WriteStartArray();
            foreach (var element in value)
                ObservationValueSerializeHandler(writer, element);
            writer.WriteEndArray();
        }
        /// <summary>
        /// The ??= operator resolves metadata through Options only on first access and casts it to
        /// the typed form. Every later read returns the cached instance.
        /// </summary>
        public JsonTypeInfo<PointInTime> PointInTime => _PointInTime ??= (JsonTypeInfo<PointInTime>)Options.GetTypeInfo(typeof(PointInTime));
        private JsonTypeInfo<PointInTime> Create_PointInTime(JsonSerializerOptions options)
        {

            if (!TryGetTypeInfoForRuntimeCustomConverter<PointInTime>(options, out JsonTypeInfo<PointInTime> jsonTypeInfo))
            {
                // PropertyMetadataInitializer is a lambda, so PointInTimePropInit runs only when
                // the property list is actually needed.
                JsonObjectInfoValues<PointInTime> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => PointInTimePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = PointInTimeSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<PointInTime>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
