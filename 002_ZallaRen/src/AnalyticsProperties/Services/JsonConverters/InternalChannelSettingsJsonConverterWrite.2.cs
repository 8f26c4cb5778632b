/*
 * Serialize-only System.Text.Json converter for IInternalChannelSettings, so any attempt to
 * deserialize through it throws. Write copies the interface into a ReadOnlyInternalChannelSettings
 * and serializes that concrete type with the same options. Because the default CanConvert matches
 * only the exact interface type, the copy is not routed back into this converter.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  public class InternalChannelSettingsJsonConverterWrite : JsonConverter<IInternalChannelSettings>
  {
    public override IInternalChannelSettings Read(
      ref Utf8JsonReader reader,
      Type typeToConvert,
      JsonSerializerOptions options)
    {
      throw new NotSupportedException();
    }

    public override void Write(Utf8JsonWriter writer, IInternalChannelSettings value, JsonSerializerOptions options)
    {
      var readOnlyChannelProperties = new ReadOnlyInternalChannelSettings(
        value.Id,
        value.ListId,
        value.IsList,
        value.ChannelProperties,
        value.AnalysisChannelProperties,
        value.Description,
        value.IsError,
        value.Series != null ? null : value.MetaAttributes,
        value.Series);
      JsonSerializer.Serialize(writer, readOnlyChannelProperties, options);
    }
  }
}
