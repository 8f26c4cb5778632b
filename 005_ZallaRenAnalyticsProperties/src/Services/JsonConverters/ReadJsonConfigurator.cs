using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

using System.Text.Json;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

/// <summary>
/// This static class configures the behaviour of JSON serialisation.
/// </summary>
public static class ReadJsonConfigurator
{
    /// <summary>
    /// Customises the source-generated JSON serialisation code for the given options.
    /// </summary>
    /// <remarks>
    /// Source-generated JSON converters: https://learn.microsoft.com/en-us/dotnet/standard/serialization/system-text-json/source-generation-modes.
    /// </remarks>
    /// <param name="options">JSON serialisation options.</param>
    public static void ConfigureSourceGenerated(JsonSerializerOptions options)
    {
        // Base converters are added first. System.Text.Json uses the first converter in the list
        // that handles a type, so a base one would win over these.
        BaseJsonConfigurator.ConfigureSourceGenerated(options);
        ConfigureCommon(options);
    }

    /// <summary>
    /// Creates a new JSON serialisation options object configured as we want.
    /// </summary>
    /// <returns>New JSON serialisation options.</returns>
    public static JsonSerializerOptions CreateOptions()
    {
        var options = BaseJsonConfigurator.CreateOptions();
        ConfigureCommon(options);
        return options;
    }

    // Applies to all types of source generation, including reflection.
    private static void ConfigureCommon(JsonSerializerOptions options)
    {
        // Options cannot be changed once they have been used for serialisation, so this must run
        // before they reach a serialiser.
        options.Converters.Add(new InternalChannelSettingsJsonConverterRead());
        options.Converters.Add(new ReadConcreteTypeJsonConverter<IGridLinesProperties, GridLinesProperties>());
    }
}
