/*
 * Converts MagnitudeNameProperties to and from a JSON array of objects that pair a locale id with
 * a magnitude name, using the source-generated AnalysisJsonFormatContext metadata in both
 * directions. Read builds a locale-keyed ObservableDictionary from the array, and Write emits one
 * object per dictionary entry.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common.Translations;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart.Services.JsonConverters;

internal class MagnitudeNamesJsonConverter : JsonConverter<MagnitudeNameProperties>
{
    internal class SerializableMagnitudeName
    {
        public string LocaleId { get; set; } = null!;
        public string Magnitude { get; set; } = null!;
    }
    public override MagnitudeNameProperties? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var deserialized = JsonSerializer.Deserialize(ref reader, AnalysisJsonFormatContext.Default.ListSerializableMagnitudeName);
        // A JSON null gives null, and an empty array gives properties with an empty dictionary.
        if (deserialized is null) return null;
        // Duplicate LocaleId values make ToDictionary throw, which fails the read.
        var dict = deserialized
            .Select(x => new KeyValuePair<string, string>(x.LocaleId, x.Magnitude))
            .ToDictionary(x => x.Key, x => x.Value);
        var items = new ObservableDictionary<string, string>(dict);
        return new MagnitudeNameProperties(items);
    }

    public override void Write(Utf8JsonWriter writer, MagnitudeNameProperties value, JsonSerializerOptions options)
    {
        // The output order follows the dictionary's enumeration order.
        var pairs = value.MagnitudeNames.Select(x => new SerializableMagnitudeName()
        {
            LocaleId = x.Key,
            Magnitude = x.Value
        });
        JsonSerializer.Serialize(writer, pairs, AnalysisJsonFormatContext.Default.IEnumerableSerializableMagnitudeName);
    }
}
