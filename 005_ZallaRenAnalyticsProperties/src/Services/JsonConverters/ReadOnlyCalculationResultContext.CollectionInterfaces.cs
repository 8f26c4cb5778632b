/*
 * Supplies System.Text.Json metadata for the interface-typed collections and dictionaries this
 * context serializes: string sequences and lists, read-only collections of format suggestions and
 * title values, and read-only dictionaries keyed by int or string. Each public property caches the
 * JsonTypeInfo it gets from Options.GetTypeInfo. Each Create_ method builds that metadata from
 * scratch only when no runtime custom converter in the options supplies it, and then marks the
 * result as coming from this context. Most Create_ methods attach a handler that writes JSON
 * straight to a Utf8JsonWriter. Nested suggestion and document-variable values are written by
 * calling their handlers directly, while TitleValue elements go through JsonSerializer.
 */
#nullable disable annotations

#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable IDE0130 // Namespace does not match folder structure

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Backing caches for the lazy properties below. Each stays null until its property is
        /// first read, then holds the cast result of Options.GetTypeInfo.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IList<string>> _IListString;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>> _IReadOnlyCollectionSingleSeriesTableFormatSuggestion;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue>> _IReadOnlyCollectionTitleValue;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<int, string>> _IReadOnlyDictionaryInt32String;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>> _IReadOnlyDictionaryStringDocumentVariable;

        /// <summary>
        /// Read by IReadOnlyCollectionTitleValueSerializeHandler for every element it writes, so
        /// its value decides how each TitleValue is shaped.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.TitleValue> TitleValue { get; }

        /// <summary>
        /// Builds metadata for IEnumerable&lt;string&gt;. Unlike the other Create_ methods here, it
        /// has no caching public property in this file.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<string>> Create_IEnumerableString(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter in the options that yields type info for this exact type wins. The
            // default enumerable metadata is built only when none does.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<string>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<string>> jsonTypeInfo))
            {
                // ObjectCreator stays null, so nothing here provides an instance for reading.
                // SerializeHandler routes writing through IEnumerableStringSerializeHandler.
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<string>> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = IEnumerableStringSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<string>, string>(options, objectInfo);
                // Null leaves number handling to whatever the options specify instead of
                // overriding it for this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set after the if, so converter-backed metadata is also marked as produced by this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Writes a null sequence as JSON null and anything else as an array in enumeration order.
        /// For example, {"a","b"} becomes ["a","b"] and an empty sequence becomes [].
        /// </summary>
        private void IEnumerableStringSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<string> value)
        {
            if (value == null)
            {
                // Returning right after the null literal keeps the writer from also emitting array
                // brackets.
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            foreach (string elementValue in value)
            {
                // Utf8JsonWriter writes a null string element as the JSON null literal, so {"a",
                // null} becomes ["a",null].
                writer.WriteStringValue(elementValue);
            }

            writer.WriteEndArray();
        }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IList<string>> IListString
        {
            // The ??= stores the first lookup, so later reads return the cached instance without
            // calling GetTypeInfo again. The cast assumes the options resolve this type to
            // JsonTypeInfo<IList<string>>.
            get => _IListString ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IList<string>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IList<string>));
        }
        /// <summary>
        /// Same flow as Create_IEnumerableString, but it builds IList metadata that pairs with the
        /// indexer-based handler below.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IList<string>> Create_IListString(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IList<string>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IList<string>> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IList<string>> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = IListStringSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIListInfo<global::System.Collections.Generic.IList<string>, string>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Null becomes JSON null. Otherwise every element is written as a string value inside one
        /// array.
        /// </summary>
        private void IListStringSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IList<string> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            // Count is read once and elements are fetched by index, so no enumerator is used. A
            // three-item list produces WriteStringValue calls for indexes 0, 1 and 2, giving
            // ["x","y","z"] for x, y, z.
            int count = value.Count;
            for (int i = 0; i < count; i++)
            {
                writer.WriteStringValue(value[i]);
            }

            writer.WriteEndArray();
        }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>> IReadOnlyCollectionSingleSeriesTableFormatSuggestion
        {
            get => _IReadOnlyCollectionSingleSeriesTableFormatSuggestion ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>> Create_IReadOnlyCollectionSingleSeriesTableFormatSuggestion(global::System.Text.Json.JsonSerializerOptions options)
        {
            // As in the string builders, a runtime custom converter for the whole collection type
            // takes precedence over the metadata built below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = IReadOnlyCollectionSingleSeriesTableFormatSuggestionSerializeHandler
                };

                // Uses the IEnumerable builder because IReadOnlyCollection offers only enumeration
                // and Count, not an indexer.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>, global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Null becomes JSON null. Otherwise it writes an array holding one entry per suggestion,
        /// in enumeration order.
        /// </summary>
        private void IReadOnlyCollectionSingleSeriesTableFormatSuggestionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            foreach (global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SingleSeriesTableFormatSuggestion elementValue in value)
            {
                // Each suggestion is written by calling its handler directly, not through
                // JsonSerializer. A converter registered in the options for the element type is
                // therefore not consulted on this path.
                SingleSeriesTableFormatSuggestionSerializeHandler(writer, elementValue);
            }

            writer.WriteEndArray();
        }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue>> IReadOnlyCollectionTitleValue
        {
            get => _IReadOnlyCollectionTitleValue ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue>));
        }
        /// <summary>
        /// Builds collection metadata for TitleValue elements. The element writing below depends on
        /// the TitleValue property rather than on a direct handler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue>> Create_IReadOnlyCollectionTitleValue(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue>> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue>> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = IReadOnlyCollectionTitleValueSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue>, global::ZallaRen.Common.Entities.TitleValue>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Null becomes JSON null. Otherwise it writes an array of TitleValue elements in
        /// enumeration order, and an empty collection becomes [].
        /// </summary>
        private void IReadOnlyCollectionTitleValueSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IReadOnlyCollection<global::ZallaRen.Common.Entities.TitleValue> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            foreach (global::ZallaRen.Common.Entities.TitleValue elementValue in value)
            {
                // Unlike the suggestion collection, each TitleValue goes through JsonSerializer
                // with the TitleValue metadata. Whatever converter or handler that metadata
                // carries decides each element's JSON.
                global::System.Text.Json.JsonSerializer.Serialize(writer, elementValue, TitleValue);
            }

            writer.WriteEndArray();
        }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<int, string>> IReadOnlyDictionaryInt32String
        {
            get => _IReadOnlyDictionaryInt32String ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<int, string>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IReadOnlyDictionary<int, string>));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<int, string>> Create_IReadOnlyDictionaryInt32String(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IReadOnlyDictionary<int, string>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<int, string>> jsonTypeInfo))
            {
                // ObjectCreator supplies a concrete Dictionary<int, string> for reading because
                // the interface cannot be instantiated. SerializeHandler is null, so writing falls
                // to the dictionary converter that CreateIReadOnlyDictionaryInfo sets up. That
                // converter turns each int key into a property name, so {1:"a"} becomes {"1":"a"}.
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IReadOnlyDictionary<int, string>> objectInfo = new()
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.Dictionary<int, string>(),
                    SerializeHandler = null
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIReadOnlyDictionaryInfo<global::System.Collections.Generic.IReadOnlyDictionary<int, string>, int, string>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>> IReadOnlyDictionaryStringDocumentVariable
        {
            get => _IReadOnlyDictionaryStringDocumentVariable ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>));
        }
        /// <summary>
        /// Builds dictionary metadata for string keys and DocumentVariable values. It has both a
        /// creator for reading and a direct handler for writing.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>> Create_IReadOnlyDictionaryStringDocumentVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>> objectInfo = new()
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>(),
                    SerializeHandler = IReadOnlyDictionaryStringDocumentVariableSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIReadOnlyDictionaryInfo<global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>, string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Null becomes JSON null. Otherwise it writes a JSON object with one property per entry in
        /// the dictionary's enumeration order, and an empty dictionary becomes {}.
        /// </summary>
        private void IReadOnlyDictionaryStringDocumentVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            foreach (global::System.Collections.Generic.KeyValuePair<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> item in value)
            {
                // The key is written as is, and no dictionary key policy from the options is
                // applied on this path, so a key "rateA" stays "rateA".
                writer.WritePropertyName(item.Key);
                // DocumentVariableSerializeHandler must emit exactly one JSON value after each
                // property name, or the object written here would be malformed.
                DocumentVariableSerializeHandler(writer, item.Value);
            }

            writer.WriteEndObject();
        }
    }
}
#pragma warning restore IDE0130 // Namespace does not match folder structure
#pragma warning restore CS0618 // Type or member is obsolete
