namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generated serialization context: the generator fills in this partial class with
    // metadata for every type listed below and for the types reachable from their properties. It
    // must stay partial, and it must derive from JsonSerializerContext, or that generated half
    // cannot be merged in.
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
