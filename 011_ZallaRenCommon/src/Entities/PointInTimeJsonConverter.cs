using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// Json converter for PointInTime to avoid set-only property error
    /// </summary>
    /// <seealso cref="System.Text.Json.Serialization.JsonConverter&lt;ZallaRen.Common.Entities.PointInTime&gt;" />
    public class PointInTimeJsonConverter : JsonConverter<PointInTime>
    {
        /// <summary>
        /// Reads the and converts the JSON to type <typeparamref name="T" />.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="options"></param>
        /// <returns>The converted value.</returns>
        public override PointInTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The invariant culture is replaced by the c_swedishCultureId culture in the
            // constructor, matching what Write uses.
            return new PointInTime(reader.GetString()!, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes a specified value as JSON.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        /// <param name="value">The value to convert to JSON.</param>
        /// <param name="options"></param>
        public override void Write(Utf8JsonWriter writer, PointInTime value, JsonSerializerOptions options)
        {
            // Writing the invariant form keeps stored JSON independent of the machine culture. An
            // empty point is written as "".
            writer.WriteStringValue(value.ToInvariantString());
        }
    }
}
