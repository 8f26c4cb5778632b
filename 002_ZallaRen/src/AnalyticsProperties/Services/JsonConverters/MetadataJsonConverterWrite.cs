/*
 * Serializes a MetaAttributeCollection to JSON as a list of SerializableMetaAttribute records, and
 * rejects reading. Each key is looked up in the dictionary source's attribute collection, and keys
 * with no definition or with null values are skipped. Values become invariant strings through the
 * converter, or nested JSON for TitleWithMetadata.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	public class MetadataJsonConverterWrite : JsonConverter<MetaAttributeCollection>
	{
		private readonly IConverter _converter;
		private readonly IDictionaryAttributeCollectionSource _dictionarySource;

		/// <summary>
		/// The dictionary source may be omitted here, but Write then throws, so only converters
		/// built with one can serialize.
		/// </summary>
		public MetadataJsonConverterWrite(IConverter converter, IDictionaryAttributeCollectionSource dictionarySource = null)
		{
			_converter = converter;
			_dictionarySource = dictionarySource;
		}

		public override MetaAttributeCollection? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			// We only support serialization, not deserialization
			throw new NotSupportedException("Only supports serialization of MetaAttributeCollection");
		}

		public override void Write(Utf8JsonWriter writer, MetaAttributeCollection value, JsonSerializerOptions options)
		{
			if (_dictionarySource == null)
			{
				throw new InvalidOperationException("Dictionary requried for Serialization to work");                
			}

			var attributeCollection = _dictionarySource.AttributeCollection;
			var output = new List<SerializableMetaAttribute>();

			// Sorting by key gives the same output order whatever order the collection enumerates
			// in.
			foreach (var (attributeName, values) in value.OrderBy(p => p.Key))
			{
				if (values != null && attributeCollection.TryGetValue(attributeName, out var definition))
				{

					var serializableAttribute = new SerializableMetaAttribute(definition.TypeCode, attributeName, new List<string>(), definition.ListSeparator, definition.UsesValueList);
					// Value-list attributes keep one string per value.
					if (definition.UsesValueList)
					{

						foreach (var v in values)
						{
							if (v is TitleWithMetadata titleWithMetadata)
							{
								serializableAttribute.Values.Add(JsonSerializer.Serialize(titleWithMetadata, options));
							}
							else
							{
								serializableAttribute.Values.Add(DictionaryAttributeDefinition.ConvertValueToInvariantString(v, _converter));
							}
						}
					}
					else if (values.Count == 1)
					{
						// A single value in a non-list attribute becomes one string.
						if (values[0] is TitleWithMetadata titleWithMetadata)
						{
							serializableAttribute.Values.Add(JsonSerializer.Serialize(titleWithMetadata, options));
						}
						else
						{
							serializableAttribute.Values.Add(DictionaryAttributeDefinition.ConvertValueToInvariantString(values[0], _converter));
						}
					}
					else
					{
						// Several values are joined into one string, for example 1 and 2 with
						// separator ';' give "1;2". TitleWithMetadata values go through the
						// converter here, not nested JSON. With no separator, the whole write
						// fails.
						if (definition.ListSeparator is char listSeparator)
						{
							serializableAttribute.Values.Add(values.Select(v => DictionaryAttributeDefinition.ConvertValueToInvariantString(v, _converter)).JoinStrings(listSeparator.ToString()));
						}
						else
						{
							throw new InvalidOperationException("Meta attribute " + attributeName + " has multiple values but no ListSeparator");
						}
					}
					output.Add(serializableAttribute);
				}
			}

			// The same options are passed on, so the list and its records are written with the
			// caller's settings.
			JsonSerializer.Serialize(writer, output, options);
		}
	}
}
