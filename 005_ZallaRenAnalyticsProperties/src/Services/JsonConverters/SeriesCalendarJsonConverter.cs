namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  using System;
  using System.Diagnostics;
  using System.Text.Json;
  using System.Text.Json.Serialization;
  using ZallaRen.AnalyticsProperties.Analyses;
  using ZallaRen.AnalyticsProperties.Variables;
  using global::ZallaRen.AnalyticsProperties.Services.JsonConverters;

    /// <summary>
    ///   Converts a SeriesCalendar to and from JSON.
    /// </summary>
    public class SeriesCalendarJsonConverter : JsonConverter<ISeriesCalendar>
    {
        /// <summary>
        /// Written as the TypeName discriminator so a reader of the JSON can tell a calendar from a
        /// series; Read never checks it, because it falls into the Skip branch.
        /// </summary>
        private const string TypeName = "SeriesCalendar";

        /// <summary>
        /// Property names are taken with nameof from the interface, so renaming a member of
        /// ISeriesCalendar changes the JSON key and stops older saved files from matching on read.
        /// </summary>
        private static readonly JsonEncodedText TypeNameProperty = JsonEncodedText.Encode(nameof(ISeriesCalendar.TypeName));
        private static readonly JsonEncodedText NameProperty = JsonEncodedText.Encode(nameof(ISeriesCalendar.Name));
        private static readonly JsonEncodedText SchemaProperty = JsonEncodedText.Encode(nameof(ISeriesCalendar.Schema));
        private static readonly JsonEncodedText MriProperty = JsonEncodedText.Encode(nameof(ISeriesCalendar.Mri));
        private static readonly JsonEncodedText ContextMriProperty = JsonEncodedText.Encode(nameof(ISeriesCalendar.ContextMri));

        /// <summary>
        ///   Serializable form of a SeriesCalendar.
        /// </summary>
        public class SerializableSeriesCalendar
        {
        }

        /// <summary>
        ///   Writes a SeriesCalendar as JSON.
        /// </summary>
        /// <param name="writer">
        ///   The writer to write to.
        /// </param>
        /// <param name="value">
        ///   The SeriesCalendar to convert.
        /// </param>
        /// <param name="options">
        ///   An object that specifies serialization options to use.
        /// </param>
        public override void Write(Utf8JsonWriter writer, ISeriesCalendar value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // TypeName goes first, but Read matches properties by name inside the loop, so the
            // order of the other keys does not matter when reading.
            writer.WriteString(TypeNameProperty, TypeName);
            writer.WriteString(NameProperty, value.Name);
            writer.WriteString(SchemaProperty, value.Schema);
            // Mri and ContextMri are stored as fully qualified strings, and Read parses them back
            // through ReadMriVariable.
            writer.WriteString(MriProperty, value.Mri.ToFullyQualifiedString());
            writer.WriteString(ContextMriProperty, value.ContextMri.ToFullyQualifiedString());

            writer.WriteEndObject();
        }

        /// <summary>
        ///   Reads a SeriesCalendar as JSON.
        /// </summary>
        /// <param name="reader">
        ///   The reader to read from.
        /// </param>
        /// <param name="typeToConvert">
        ///   The type to convert.
        /// </param>
        /// <param name="options">
        ///   An object that specifies deserialization options to use.
        /// </param>
        /// <returns>
        ///   The deserialized SeriesCalendar.
        /// </returns>
        public override ISeriesCalendar Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The serializer hands over the reader positioned on the object's opening brace; the
            // loop below then advances it token by token.
            Debug.Assert(reader.TokenType == JsonTokenType.StartObject);

            StringValueVariable name = new StringValueVariable();
            StringValueVariable schema = new StringValueVariable();
            // A missing Mri or ContextMri key leaves the default MRI variable in place, not an
            // empty one, so the constructed calendar always gets a usable MRI value.
            MriVariable mri = StringValueVariableJsonConverter.DefaultMriVariable;
            MriVariable contextMri = StringValueVariableJsonConverter.DefaultMriVariable;

            // The loop only acts on property names; values are consumed by the Read helpers or by
            // Skip, so an unknown property with a nested object or array is passed over whole.
            while (reader.IsReadToken())
            {
                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    if (reader.ValueTextEquals(NameProperty.EncodedUtf8Bytes))
                    {
                        name = reader.ReadStringValueVariable();
                    }
                    else if (reader.ValueTextEquals(SchemaProperty.EncodedUtf8Bytes))
                    {
                        schema = reader.ReadStringValueVariable();
                    }
                    else if (reader.ValueTextEquals(MriProperty.EncodedUtf8Bytes))
                    {
                        mri = reader.ReadMriVariable(StringValueVariableJsonConverter.DefaultMriVariable);
                    }
                    else if (reader.ValueTextEquals(ContextMriProperty.EncodedUtf8Bytes))
                    {
                        contextMri = reader.ReadMriVariable(StringValueVariableJsonConverter.DefaultMriVariable);
                    }
                    else
                    {
                        // Unknown keys, including TypeName, are skipped, so extra fields in newer
                        // files do not break older readers.
                        reader.Skip();
                    }
                }
            }

            // Name and Schema fall back to whatever a fresh StringValueVariable holds when their
            // keys are absent.
            return new SeriesCalendar(name.Value, schema.Value, mri.Value, contextMri.Value);
        }
    }
}
