#nullable enable
#pragma warning disable CS8669
#pragma warning disable CS8618
#pragma warning disable CS0618
#pragma warning disable CA1830

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
