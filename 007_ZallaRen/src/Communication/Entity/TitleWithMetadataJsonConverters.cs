/*
 * A pair of one-way System.Text.Json converters for TitleWithMetadata that go through the flat
 * SerializableTitleWithMetadata shape, where every attribute value is held as strings. The write
 * converter looks up each attribute in the dictionary for its type code, list separator and
 * value-list flag. It turns the values into invariant strings and stores those settings next to
 * them. The read converter needs no dictionary: it uses the stored settings and
 * IConverter.ChangeType to rebuild typed values. Each class throws for the direction it does not
 * handle, so reading and writing each need options that hold the matching converter.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.Communication.Entity;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Rebuilds a TitleWithMetadata from JSON, needing only the IConverter because the type information
/// travels in the payload.
/// </summary>
public class TitleWithMetadataJsonConverterRead : JsonConverter<TitleWithMetadata>
{
    private readonly IConverter _converter;

    public TitleWithMetadataJsonConverterRead(IConverter converter) =>
        _converter = converter;

    /// <summary>
    /// Deserializes the flat shape first, then chooses one of three cases from each entry's stored
    /// flags. With a value list, every string is converted. With a separator, Values[0] goes to
    /// EnumerateParts and each part it returns is converted. Otherwise the first string becomes a
    /// single value.
    /// </summary>
    public override TitleWithMetadata Read(ref Utf8JsonReader reader, Type typeToConvert,
                                           JsonSerializerOptions options)
    {
        var meta = JsonSerializer.Deserialize<SerializableTitleWithMetadata>(ref reader, options);
        var values = new List<TitleValue>();
        foreach (var v in meta.Values)
        {
            if (v.UsesValueList)
            {
                // The capacity comes from the stored count, since each string yields exactly one
                // converted value.
                var values2 = new List<object>(v.Values.Count);
                foreach (var valueTexts in v.Values!)
                {
                    values2.Add(_converter.ChangeType(v.TypeCode, valueTexts));
                }
                values.Add(new(v.AttributeName, values2));
            }
            else if (v.ListSeparator is { } separator)
            {
                var values2 = new List<object>();
                foreach (var valueText in v.Values[0].EnumerateParts(separator))
                {
                    values2.Add(_converter.ChangeType(v.TypeCode, valueText));
                }
                values.Add(new(v.AttributeName, values2));
            }
            else
            {
                // Only the first string is read. For any attribute without a value list, the write
                // converter stores exactly one string or throws.
                values.Add(new(v.AttributeName, _converter.ChangeType(v.TypeCode, v.Values[0])));
            }
        }

        // meta.DefaultTile becomes the default title of the rebuilt object.
        return new(values, meta.DefaultTile);
    }

    public override void Write(Utf8JsonWriter writer, TitleWithMetadata value,
                               JsonSerializerOptions options) =>
        throw new NotImplementedException();
}

/// <summary>
/// Flattens a TitleWithMetadata to JSON, using the dictionary to decide how each attribute is
/// encoded.
/// </summary>
public class TitleWithMetadataJsonConverterWrite : JsonConverter<TitleWithMetadata>
{
    private readonly IConverter                  _converter;
    private readonly IDictionaryAttributeCollection _dictionary;

    public TitleWithMetadataJsonConverterWrite(IConverter converter,
                                               IDictionaryAttributeCollection dictionary)
    {
        _converter  = converter;
        _dictionary = dictionary;
    }

    public override TitleWithMetadata Read(ref Utf8JsonReader reader, Type typeToConvert,
                                           JsonSerializerOptions options) =>
        throw new NotSupportedException();

    /// <summary>
    /// An attribute is left out of the output when its value is null or its name has no dictionary
    /// definition, so it cannot come back on read.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, TitleWithMetadata value,
                               JsonSerializerOptions options)
    {
        var values = new List<SerializableTitleValue>();
        foreach (var (name, rawValue) in value.TitleValues)
        {
            if (rawValue is not null &&
                _dictionary.TryGetValue(name, out var definition))
            {
                // The type code, separator and value-list flag are copied into each entry so that
                // reading can decode it without a dictionary.
                var v = new SerializableTitleValue(definition.TypeCode, name,
                                                   new(),
                                                   definition.ListSeparator,
                                                   definition.UsesValueList);

                // A value-list attribute keeps one invariant string per element, so a two-item
                // list gives two strings.
                if (definition.UsesValueList && rawValue is List<object> values2)
                {
                    foreach (var v2 in values2)
                    {
                        v.Values.Add(DictionaryAttributeDefinition
                                         .ConvertValueToInvariantString(v2,
                                                                        _converter));
                    }
                }
                else if (rawValue is List<object> values3)
                {
                    // A single-item list is stored as one string. A nested TitleWithMetadata is
                    // reduced to its DefaultTitle instead of being serialized.
                    if (values3.Count == 1)
                    {
                        if (values3[0] is TitleWithMetadata t)
                        {
                            v.Values.Add(t.DefaultTitle);
                        }
                        else
                        {
                            v.Values.Add(DictionaryAttributeDefinition
                                             .ConvertValueToInvariantString(values3[0],
                                                 _converter));
                        }
                    }
                    else
                    {
                        // Several items on an attribute without a value list are combined by
                        // JoinStrings into one string using the separator. Without a separator
                        // they cannot be stored as one string, so writing fails.
                        if (definition.ListSeparator is { } separator)
                        {
                            v.Values.Add(values3
                                             .Select(v2 => DictionaryAttributeDefinition
                                                 .ConvertValueToInvariantString(v2,
                                                     _converter))
                                             .JoinStrings(separator.ToString()));
                        }
                        else
                        {
                            throw new InvalidOperationException(
                                $"Meta attribute {name} has multiple values but no ListSeparator");
                        }
                    }
                }
                else
                {
                    // A lone nested TitleWithMetadata is serialized with the same options, so any
                    // converter registered there for TitleWithMetadata also applies to it. The
                    // resulting JSON text is stored as a string.
                    if (rawValue is TitleWithMetadata t)
                    {
                        v.Values.Add(JsonSerializer.Serialize(t, options));
                    }
                    else
                    {
                        v.Values.Add(DictionaryAttributeDefinition
                                         .ConvertValueToInvariantString(rawValue,
                                             _converter));
                    }
                }

                values.Add(v);
            }
        }

        // The default title and the collected entries are written together as one
        // SerializableTitleWithMetadata.
        JsonSerializer.Serialize(writer,
                                              new SerializableTitleWithMetadata(value.DefaultTitle, values), options);
    }
}
