/*
 * Maps ListKeyValue to a JSON array of strings, loading the array into a set of objects and
 * writing that set back as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Implements a custom converter for <see cref="ListKeyValue"/>.
    /// </summary>
    public sealed class ListKeyValueJsonConverter : JsonConverter<ListKeyValue>
    {
        public override ListKeyValue Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Items go into a HashSet, so ["a","a","b"] loads as two values.
            return new ListKeyValue(JsonSerializer.Deserialize<List<string>>(ref reader, options).ToHashSet<object>());
        }

        public override void Write(Utf8JsonWriter writer, ListKeyValue value, JsonSerializerOptions options)
        {
            // Every element must be a string; any other object, or a null, throws
            // NotSupportedException before anything is written.
            var temp = value.Value.Select(s => s as string ?? throw new NotSupportedException()).ToList();
            JsonSerializer.Serialize(writer, temp, options);
        }
    }
}
