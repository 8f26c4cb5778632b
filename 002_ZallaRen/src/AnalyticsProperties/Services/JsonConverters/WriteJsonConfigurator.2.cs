/*
 * Builds write-side serializer options by taking the base configuration and adding the
 * IInternalChannelSettings write converter. Each Configure, ConfigureSourceGenerated or
 * CreateOptions call appends another converter instance, so calling them repeatedly on the same
 * options adds duplicates.
 */
using System.Text.Json;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  public static class WriteJsonConfigurator
  {
    public static void Configure(JsonSerializerOptions options)
    {
      BaseJsonConfigurator.Configure(options);
      ConfigureSourceGenerated(options);
    }

    public static void ConfigureSourceGenerated(JsonSerializerOptions options)
    {
      BaseJsonConfigurator.ConfigureSourceGenerated(options);
      WriteJsonConfigurator.ConfigureCommon(options);
    }

    public static JsonSerializerOptions CreateOptions()
    {
      var serializerOptions = BaseJsonConfigurator.CreateOptions();
      WriteJsonConfigurator.ConfigureCommon(serializerOptions);
      return serializerOptions;
    }

    private static void ConfigureCommon(JsonSerializerOptions options)
    {
      options.Converters.Add(new InternalChannelSettingsJsonConverterWrite());
    }
  }
}
