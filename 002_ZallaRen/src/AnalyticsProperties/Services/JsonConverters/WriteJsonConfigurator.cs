/*
 * Builds write-side serializer options from the base configuration, applied to caller-supplied
 * options or to a fresh instance, then registers the write converter.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public static class WriteJsonConfigurator
    {
        public static void ConfigureSourceGenerated(JsonSerializerOptions options)
        {
            BaseJsonConfigurator.ConfigureSourceGenerated(options);
            ConfigureCommon(options);
        }

        public static JsonSerializerOptions CreateOptions()
        {
            var options = BaseJsonConfigurator.CreateOptions();
            ConfigureCommon(options);
            return options;
        }

        private static void ConfigureCommon(JsonSerializerOptions options)
        {
            // Options cannot be changed once used for serialization, so these methods must run
            // before first use.
            options.Converters.Add(new InternalChannelSettingsJsonConverterWrite());
        }
    }
}
