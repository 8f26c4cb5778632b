/*
 * Reads IInternalChannelSettings as the concrete ReadOnlyInternalChannelSettings record; writing
 * is rejected with NotSupportedException.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class InternalChannelSettingsJsonConverterRead : JsonConverter<IInternalChannelSettings>
    {
        public override IInternalChannelSettings Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The nested call asks for the concrete record, not the interface this converter
            // handles, so it does not come back into this Read.
            var readOnly = JsonSerializer.Deserialize<ReadOnlyInternalChannelSettings>(ref reader, options);

            // Meta attributes on the series replace the record's own, while a null series or null
            // attributes keeps the deserialized value.
            if (readOnly.Series is {} series && series.MetaAttributes is {} metaAttribute)
            {
                readOnly = readOnly with {MetaAttributes = metaAttribute};
            }

            return readOnly;
        }

        public override void Write(Utf8JsonWriter writer, IInternalChannelSettings value, JsonSerializerOptions options)
        {
            throw new NotSupportedException("Only supports deserialization of IInternalChannelSettings");
        }
    }
}
