/*
 * Converts a MetaAttributeCollection into a JSON array of SerializableMetaAttribute objects,
 * looking up each key in the dictionary source to get its type code, list separator and whether it
 * uses a value list. Entries are written in key order, and entries whose values are null or whose
 * key has no definition are left out. Reading is not supported and throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Services.JsonConverters
{
    /// <summary>
    /// Serializes MetaAttributeCollection to a JSON string. Definitions from the IDictionaryAttributeCollectionSource.
    /// Only serialization is supported by this converter.
    /// </summary>
    public class MetadataJsonConverterWrite : JsonConverter<MetaAttributeCollection>
    {
        private IConverter _converter;
        private IDictionaryAttributeCollectionSource _dictionarySource;

        public MetadataJsonConverterWrite(
            IConverter converter,
            IDictionaryAttributeCollectionSource dictionarySource = null)
        {
            _converter = converter;
            // The dictionary source may be null at construction time; the missing source is only
            // reported when Write is called.
            _dictionarySource = dictionarySource;
        }

        public override MetaAttributeCollection Read(
            ref Utf8JsonReader reader,
            System.Type typeToConvert,
            JsonSerializerOptions options)
        {
            throw new System.NotSupportedException("Only supports serialization of MetaAttributeCollection");
        }

        public override void Write(
            Utf8JsonWriter writer,
            MetaAttributeCollection value,
            JsonSerializerOptions options)
        {
            if (_dictionarySource == null)
                throw new System.InvalidOperationException("Dictionary requried for Serialization to work");

            var attributeCollection = _dictionarySource.AttributeCollection;
            var attributes = new List<SerializableMetaAttribute>();

            // Sorting by key makes the output order independent of the order of the collection.
            foreach (var (key, values) in value.OrderBy(p => p.Key))
            {
                // Entries that fail this check are skipped without any error.
                if (values != null && attributeCollection.TryGetValue(key, out var def))
                {
                    var attribute = new SerializableMetaAttribute(def.TypeCode, key, new List<string>(), def.ListSeparator, def.UsesValueList);
                    // A value-list attribute keeps one converted string per value.
                    if (def.UsesValueList)
                    {
                        foreach (var item in values)
                            attribute.Values.Add(DictionaryAttributeDefinition.ConvertValueToInvariantString(item, _converter));
                    }
                    else
                    {
                        // Other attributes store a single string: one value is converted as is,
                        // while several converted values are joined, e.g. "a" and "b" with
                        // separator ';' become "a;b".
                        if (values.Count == 1)
                            attribute.Values.Add(DictionaryAttributeDefinition.ConvertValueToInvariantString(values[0], _converter));
                        else if (def.ListSeparator.HasValue)
                            attribute.Values.Add(values.Select(v => 
                                DictionaryAttributeDefinition.ConvertValueToInvariantString(v, _converter)).JoinStrings(def.ListSeparator.ToString()));
                        else
                            throw new System.InvalidOperationException("Meta attribute " + key + " has multiple values but no ListSeparator");
                    }
                    attributes.Add(attribute);
                }
            }

            // Serializing through the same options means any other converters registered there
            // also apply to the list elements.
            JsonSerializer.Serialize(writer, attributes, options);
        }
    }
}
