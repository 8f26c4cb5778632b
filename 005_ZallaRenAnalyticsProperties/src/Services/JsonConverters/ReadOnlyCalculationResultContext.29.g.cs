namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext {
    }
}
