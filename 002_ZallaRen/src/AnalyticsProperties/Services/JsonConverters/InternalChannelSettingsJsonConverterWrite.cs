/*
 * Serializes any IInternalChannelSettings by copying it into a ReadOnlyInternalChannelSettings
 * record and writing that record with the same options, so the JSON takes the record's shape
 * whatever the runtime type. Reading is not supported.
 */
#nullable disable

using System;
using System.Text.Json;

using ZallaRen.AnalyticsProperties.Analyses;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties;
using System.Linq.Expressions;
using System.Text.Unicode;
using System.Text.Encodings.Web;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public class InternalChannelSettingsJsonConverterWrite
        : System.Text.Json.Serialization.JsonConverter<IInternalChannelSettings>
    {
        public override IInternalChannelSettings? Read(
            ref Utf8JsonReader reader,
            Type typeToConvert, JsonSerializerOptions options
        )
        {
            // Deserializing IInternalChannelSettings with options holding this converter throws
            // here.
            throw new NotImplementedException();
        }

        public override void Write(
            Utf8JsonWriter writer,
            IInternalChannelSettings value,
            JsonSerializerOptions options
        )
        {
            // If Series is non-null, MetaAttributes is written as null; otherwise MetaAttributes
            // is copied unchanged.
            var mapped = new ReadOnlyInternalChannelSettings(
                value.Id,
                value.ListId,
                value.IsList,
                value.ChannelProperties,
                value.AnalysisChannelProperties,
                value.Description,
                value.IsError,

                // Hack: Remove unnecessary and useless data to make persisting
                // less verbose.
                MetaAttributes: value.Series != null ? null : value.MetaAttributes,
                Series: value.Series
            );

            // By default JsonConverter<T> matches only the exact type T, so the concrete record
            // does not come back through this converter.
            JsonSerializer.Serialize(writer, mapped, options);
        }
    }
}
