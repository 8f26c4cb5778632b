/*
 * Prepares JsonSerializerOptions for reading: each entry point applies the base configuration
 * first, then appends the same reading converters, and only Configure also switches object
 * creation to populate existing instances.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

using ZallaRen.AnalyticsProperties.Analyses.TimeChart;


namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;


public static class ReadJsonConfigurator
{
    public static void Configure(JsonSerializerOptions options)
    {
        BaseJsonConfigurator.Configure(options);

        ConfigureCommon(options);

        // Populate makes deserialization fill existing property objects rather than replacing them
        // with new ones.
        options.PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate;
    }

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
        options.Converters.Add(new InternalChannelSettingsJsonConverterRead());
        // Lets IGridLinesProperties be deserialized by creating GridLinesProperties.
        options.Converters.Add(new ReadConcreteTypeJsonConverter<IGridLinesProperties, GridLinesProperties>());
    }
}
