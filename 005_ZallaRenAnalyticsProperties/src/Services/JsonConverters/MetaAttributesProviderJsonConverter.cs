/*
 * Serializes an IMetaAttributesProvider as a JSON array of tagged records, each holding a key, a
 * type name and one value field chosen by that type. Read maps every record back to a
 * MetaAttributeValue through the type-specific factory and wraps the results in a
 * MetaAttributesProvider, throwing InvalidOperationException on any record it cannot map. Write is
 * more forgiving: it skips attributes that have blank keys or no value for their declared type, so
 * the records it does write carry the value field Read requires for their type.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

/// <summary>
/// Flattened form of one attribute: Type selects which of the nullable Value fields is read, and
/// the other fields stay null.
/// </summary>
internal class SerializableMetaAttributeValue
{
    public string Key { get; set; } = null!;
    public string Type { get; set; } = null!;
    public string? ValueString { get; set; }
    public double? ValueDouble { get; set; }
    public bool? ValueBool { get; set; }
    public DateTimeOffset? ValueDateTimeOffset { get; set; }
}

internal class MetaAttributesProviderJsonConverter : JsonConverter<IMetaAttributesProvider>
{
    public override IMetaAttributesProvider Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Unlike the name converters, this converter treats a JSON null as an error rather than
        // returning a null result.
        var deserialized = JsonSerializer.Deserialize(ref reader, AnalysisJsonFormatContext.Default.ListSerializableMetaAttributeValue);
        if (deserialized is null) throw new InvalidOperationException();
        // Select is deferred, so GetMetaAttributeValue, and any exception it throws, runs only
        // when this sequence is enumerated, not on this line.
        var items = deserialized.Select(x => GetMetaAttributeValue(x));
        return new MetaAttributesProvider(items);
    }
    private MetaAttributeValue GetMetaAttributeValue(SerializableMetaAttributeValue serializable)
    {
        // Type names are compared ignoring case, so "double" and "DOUBLE" select the same branch,
        // while a blank type, an unknown type or a missing matching value throws.
        if (string.IsNullOrWhiteSpace(serializable.Type)) throw new InvalidOperationException();
        if (serializable.Type.Equals(MetaAttributeValue.StringType, StringComparison.OrdinalIgnoreCase))
        {
            if (serializable.ValueString is null) throw new InvalidOperationException();
            return MetaAttributeValue.FromString(serializable.Key, serializable.ValueString);
        }
        if (serializable.Type.Equals(MetaAttributeValue.DoubleType, StringComparison.OrdinalIgnoreCase))
        {
            if (serializable.ValueDouble is null) throw new InvalidOperationException();
            return MetaAttributeValue.FromDouble(serializable.Key, (double)serializable.ValueDouble);
        }
        if (serializable.Type.Equals(MetaAttributeValue.BoolType, StringComparison.OrdinalIgnoreCase))
        {
            if (serializable.ValueBool is null) throw new InvalidOperationException();
            return MetaAttributeValue.FromBool(serializable.Key, (bool)serializable.ValueBool);
        }
        if (serializable.Type.Equals(MetaAttributeValue.DateTimeOffsetType, StringComparison.OrdinalIgnoreCase))
        {
            if (serializable.ValueDateTimeOffset is null) throw new InvalidOperationException();
            return MetaAttributeValue.FromDateTimeOffset(serializable.Key, serializable.ValueDateTimeOffset.Value);
        }
        throw new InvalidOperationException();
    }
    public override void Write(Utf8JsonWriter writer, IMetaAttributesProvider value, JsonSerializerOptions options)
    {
        var val = new List<SerializableMetaAttributeValue>();
        foreach (var attrib in value.MetaAttributes)
        {
            // Attributes with blank keys are dropped silently instead of failing the write.
            if (string.IsNullOrWhiteSpace(attrib.Key)) continue;
            var serialized = GetSerializableItem(attrib);
            // A null result means the value type is unrecognised or its value is missing, so such
            // attributes are also left out.
            if (serialized is not null) val.Add(serialized);
        }
        JsonSerializer.Serialize(writer, val, AnalysisJsonFormatContext.Default.ListSerializableMetaAttributeValue);
    }

    /// <summary>
    /// Each arm matches the declared ValueType ignoring case but writes the canonical type
    /// constant, so a value typed "STRING" is written with MetaAttributeValue.StringType; each arm
    /// also requires the matching value property to be non-null.
    /// </summary>
    private static SerializableMetaAttributeValue? GetSerializableItem(MetaAttributeValue item)
        => item.ValueType switch
        {
            _ when item.ValueType.Equals(MetaAttributeValue.StringType, StringComparison.OrdinalIgnoreCase) && item.StringValue is not null
                => new SerializableMetaAttributeValue()
                {
                    Key = item.Key,
                    Type = MetaAttributeValue.StringType,
                    ValueString = item.StringValue
                },
            _ when item.ValueType.Equals(MetaAttributeValue.DoubleType, StringComparison.OrdinalIgnoreCase) && item.DoubleValue is not null
                => new SerializableMetaAttributeValue()
                {
                    Key = item.Key,
                    Type = MetaAttributeValue.DoubleType,
                    ValueDouble = item.DoubleValue
                },
            _ when item.ValueType.Equals(MetaAttributeValue.BoolType, StringComparison.OrdinalIgnoreCase) && item.BoolValue is not null
                => new SerializableMetaAttributeValue()
                {
                    Key = item.Key,
                    Type = MetaAttributeValue.BoolType,
                    ValueBool = item.BoolValue
                },
            _ when item.ValueType.Equals(MetaAttributeValue.DateTimeOffsetType, StringComparison.OrdinalIgnoreCase) && item.DatetimeValue is not null
                => new SerializableMetaAttributeValue()
                {
                    Key = item.Key,
                    Type = MetaAttributeValue.DateTimeOffsetType,
                    ValueDateTimeOffset = item.DatetimeValue
                },
            _ => null
        };
}
