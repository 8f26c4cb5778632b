/*
 * Prepares serializer options for writing by applying the shared base configuration and then
 * registering the metadata write converter.
 */
using System.Text.Json;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;

namespace ZallaRen.Analytics.Services.JsonConverters
{
    public class WriteJsonConfigurator
    {
        private BaseJsonConfigurator _baseJsonConfigurator;
        private MetadataJsonConverterWrite _metadataJsonConverter;

        public WriteJsonConfigurator(
            BaseJsonConfigurator baseJsonConfigurator,
            MetadataJsonConverterWrite metadataJsonConverter)
        {
            _baseJsonConfigurator = baseJsonConfigurator;
            _metadataJsonConverter = metadataJsonConverter;
        }

        public void Configure(JsonSerializerOptions options)
        {
            _baseJsonConfigurator.Configure(options);
            // System.Text.Json uses the first matching converter in the list, so converters added
            // by the base configuration come before this one.
            options.Converters.Add(_metadataJsonConverter);
        }
    }
}
