/*
 * Converts LocalizedFrequencyNameProperties to and from a JSON array of locale/name objects rather
 * than a JSON object map. Read turns the array into a locale-keyed ObservableDictionary, and Write
 * flattens that dictionary back into the same array shape, both through the source-generated
 * AnalysisJsonFormatContext metadata.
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



internal class LocalizedFrequencyNamesJsonConverter : JsonConverter<LocalizedFrequencyNameProperties>
{
    /// <summary>
    /// One array element: each dictionary entry becomes one object with a LocaleId and a
    /// LocalizedFrequencyName property.
    /// </summary>
    internal class SerializableLocalizedFrequencyName
    {
        public string LocaleId { get; set; } = null!;
        public string LocalizedFrequencyName { get; set; } = null!;
    }

    public override LocalizedFrequencyNameProperties? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var deserialized = JsonSerializer.Deserialize(ref reader, AnalysisJsonFormatContext.Default.ListSerializableLocalizedFrequencyName);
        // A JSON null yields a null properties object rather than an empty one, while an empty
        // array yields an empty dictionary.
        if (deserialized is null) return null;
        // ToDictionary throws if two elements share a LocaleId, so a duplicate locale fails the
        // whole read; for example, two "en" entries raise ArgumentException.
        var dict = deserialized
            .Select(x => new KeyValuePair<string, string>(x.LocaleId, x.LocalizedFrequencyName))
            .ToDictionary(x => x.Key, x => x.Value);
        var items = new ObservableDictionary<string, string>(dict);
        return new LocalizedFrequencyNameProperties(items);
    }
    public override void Write(Utf8JsonWriter writer, LocalizedFrequencyNameProperties value, JsonSerializerOptions options)
    {
        var pairs = value.LocalizedFrequencyNames.Select(x => new SerializableLocalizedFrequencyName()
        {
            LocaleId = x.Key,
            LocalizedFrequencyName = x.Value
        });
        JsonSerializer.Serialize(writer, pairs, AnalysisJsonFormatContext.Default.IEnumerableSerializableLocalizedFrequencyName);
    }
}
