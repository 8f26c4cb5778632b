/*
 * A System.Text.Json converter that reads an Mri from a JSON string token through the Mri(string)
 * constructor and writes it back as its ToString text.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.Common.Utilities
{
    public class MriJsonConverter : JsonConverter<Mri>
    {
        public override Mri Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            return new Mri(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, Mri value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString());
        }
    }
}
