#pragma warning disable CS0618

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;    

    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        private void IEnumerableValueDescriptionSyncScaleModeSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (var element in value)
            {
                    ValueDescriptionSyncScaleModeSerializeHandler(writer, element);
            }
            writer.WriteEndArray();
        }

        private void IEnumerableValueDescriptionTimeAxisManualStepUnitSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (var element in value)
            {
                    ValueDescriptionTimeAxisManualStepUnitSerializeHandler(writer, element);
            }
            writer.WriteEndArray();
        }

        private void IEnumerableValueDescriptionTimeAxisMinimumDetailSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (var element in value)
            {
                    ValueDescriptionTimeAxisMinimumDetailSerializeHandler(writer, element);
            }
            writer.WriteEndArray();
        }

        private void IEnumerableChartSizeUnitSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<global::ZallaRen.Common.Enums.ChartSizeUnit>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (var element in value)
            {
                global::System.Text.Json.JsonSerializer.Serialize(writer, element, ChartSizeUnit);
            }
            writer.WriteEndArray();
        }

        private void IEnumerableKeyValuePairStringObjectSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object?>>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (var element in value)
            {
                global::System.Text.Json.JsonSerializer.Serialize(writer, element, KeyValuePairStringObject);
            }
            writer.WriteEndArray();
        }

        /// <summary>Gets metadata for <see cref="global::System.Collections.Generic.IEnumerable{ValueDescription{global::ZallaRen.Common.Enums.TimeAxisManualStepUnit}}"/>.</summary>
        /// <remarks>
        /// <para>Type: <see cref="global::System.Collections.Generic.IEnumerable{ValueDescription{global::ZallaRen.Common.Enums.TimeAxisManualStepUnit}}"/></para>
        /// </remarks>
        public JsonTypeInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>> IEnumerableValueDescriptionTimeAxisManualStepUnit => _IEnumerableValueDescriptionTimeAxisManualStepUnit ??= (JsonTypeInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>));
        private JsonTypeInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>> Create_IEnumerableValueDescriptionTimeAxisManualStepUnit(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>>(options, out JsonTypeInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>> jsonTypeInfo))
            {
                var objectInfo = new JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>>
                {
                    ObjectCreator = null,
                    SerializeHandler = IEnumerableValueDescriptionTimeAxisManualStepUnitSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>, ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>Gets metadata for <see cref="global::System.Collections.Generic.IEnumerable{ValueDescription{global::ZallaRen.Common.Enums.TimeAxisMinimumDetail}}"/>.</summary>
        /// <remarks>
        /// <para>Type: <see cref="global::System.Collections.Generic.IEnumerable{ValueDescription{global::ZallaRen.Common.Enums.TimeAxisMinimumDetail}}"/></para>
        /// </remarks>
        public JsonTypeInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>> IEnumerableValueDescriptionTimeAxisMinimumDetail => _IEnumerableValueDescriptionTimeAxisMinimumDetail ??= (JsonTypeInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>));
        private JsonTypeInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>> Create_IEnumerableValueDescriptionTimeAxisMinimumDetail(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>>(options, out JsonTypeInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>> jsonTypeInfo))
            {
                var objectInfo = new JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>>
                {
                    ObjectCreator = null,
                    SerializeHandler = IEnumerableValueDescriptionTimeAxisMinimumDetailSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>, ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>Gets metadata for <see cref="global::System.Collections.Generic.IEnumerable{ChartSizeUnit}"/>.</summary>
        /// <remarks>
        /// <para>Type: <see cref="global::System.Collections.Generic.IEnumerable{ChartSizeUnit}"/></para>
        /// </remarks>
        public JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::ZallaRen.Common.Enums.ChartSizeUnit>> IEnumerableChartSizeUnit => _IEnumerableChartSizeUnit ??= (JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::ZallaRen.Common.Enums.ChartSizeUnit>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<global::ZallaRen.Common.Enums.ChartSizeUnit>));
        private JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::ZallaRen.Common.Enums.ChartSizeUnit>> Create_IEnumerableChartSizeUnit(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<global::ZallaRen.Common.Enums.ChartSizeUnit>>(options, out JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::ZallaRen.Common.Enums.ChartSizeUnit>> jsonTypeInfo))
            {
                var objectInfo = new JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<global::ZallaRen.Common.Enums.ChartSizeUnit>>
                {
                    ObjectCreator = null,
                    SerializeHandler = IEnumerableChartSizeUnitSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<global::ZallaRen.Common.Enums.ChartSizeUnit>, global::ZallaRen.Common.Enums.ChartSizeUnit>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>Gets metadata for <see cref="global::System.Collections.Generic.IEnumerable{KeyValuePair{string, object?}}"/>.</summary>
        /// <remarks>
        /// <para>Type: <see cref="global::System.Collections.Generic.IEnumerable{KeyValuePair{string, object?}}"/></para>
        /// </remarks>
        public JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object?>>> IEnumerableKeyValuePairStringObject => _IEnumerableKeyValuePairStringObject ??= (JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object?>>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object?>>));
        private JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object?>>> Create_IEnumerableKeyValuePairStringObject(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object?>>>(options, out JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object?>>> jsonTypeInfo))
            {
                var objectInfo = new JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object?>>>
                {
                    ObjectCreator = null,
                    SerializeHandler = IEnumerableKeyValuePairStringObjectSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object?>>, global::System.Collections.Generic.KeyValuePair<string, object?>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>Gets metadata for <see cref="global::System.Collections.Generic.IEnumerable{object}"/>.</summary>
        /// <remarks>
        /// <para>Type: <see cref="global::System.Collections.Generic.IEnumerable{object}"/></para>
        /// </remarks>
        public JsonTypeInfo<global::System.Collections.Generic.IEnumerable<object>> IEnumerableObject => _IEnumerableObject ??= (JsonTypeInfo<global::System.Collections.Generic.IEnumerable<object>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<object>));
        private JsonTypeInfo<global::System.Collections.Generic.IEnumerable<object>> Create_IEnumerableObject(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<object>>(options, out JsonTypeInfo<global::System.Collections.Generic.IEnumerable<object>> jsonTypeInfo))
            {
                var objectInfo = new JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<object>>
                {
                    ObjectCreator = null,
                    SerializeHandler = null
                };

                jsonTypeInfo = JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<object>, object>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>Gets metadata for <see cref="global::System.Collections.Generic.IEnumerable{string}"/>.</summary>
        /// <remarks>
        /// <para>Type: <see cref="global::System.Collections.Generic.IEnumerable{string}"/></para>
        /// </remarks>
        public JsonTypeInfo<global::System.Collections.Generic.IEnumerable<string>> IEnumerableString => _IEnumerableString ??= (JsonTypeInfo<global::System.Collections.Generic.IEnumerable<string>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<string>));
    }
}
#pragma warning restore CS0618
