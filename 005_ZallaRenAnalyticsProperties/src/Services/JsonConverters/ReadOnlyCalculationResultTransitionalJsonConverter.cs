/*
 * Reads a ReadOnlyCalculationResult stored as a bare JSON value by binding it to the older
 * serializable shape and converting that back. Writes by serializing the result itself with the
 * options combined with the generated context.
 */
using System.Text.Json;

using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultJsonConverter
    {
        /// <summary>
        /// This converter handles serializing and deserializing legacy ReadOnlyCalculationResult that are
        /// directly serialized, rather than from a property.
        /// </summary>
        public class ReadOnlyCalculationResultTransitionalJsonConverter : System.Text.Json.Serialization.JsonConverter<ReadOnlyCalculationResult>
        {
            public override ReadOnlyCalculationResult Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one complete JSON value and leaves the reader just
                // after it, which a converter's Read must do.
                var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                var calculationResult = document.Deserialize<SerializableReadOnlyCalculationResultOld>(Utils.UpgradeOptions(options, ReadOnlyCalculationResultContext.Default));
                return calculationResult.ToReadOnlyCalculationResult();
            }

            public override void Write(Utf8JsonWriter writer, ReadOnlyCalculationResult value, JsonSerializerOptions options)
            {
                // The result is serialized to a string first and then inserted with WriteRawValue,
                // so the inner serialization never writes to this writer directly.
                writer.WriteRawValue(JsonSerializer.Serialize(value, Utils.UpgradeOptions(options, ReadOnlyCalculationResultContext.Default)));
            }
        }
    }
}
