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
    ///   Converts a series to and from JSON.
    /// </summary>
    public class SeriesJsonConverter : JsonConverter<ISeries>
    {
        /// <summary>
        /// A fixed discriminator written for every series, whatever concrete ISeries type is being
        /// saved.
        /// </summary>
        private const string TypeName = "Series";

        private static readonly JsonEncodedText TypeNameProperty = JsonEncodedText.Encode(nameof(ISeries.TypeName));
        private static readonly JsonEncodedText MriProperty = JsonEncodedText.Encode(nameof(ISeries.Mri));
        /// <summary>
        /// Keys come from nameof on ISeries, so renaming those members changes the saved format.
        /// </summary>
        private static readonly JsonEncodedText VariableNameProperty = JsonEncodedText.Encode(nameof(ISeries.VariableName));

        /// <summary>
        ///   Serializable form of a series.
        /// </summary>
        public class SerializableSeries
        {
        }

        /// <summary>
        ///   Writes a series as JSON.
        /// </summary>
        /// <param name="writer">
        ///   The writer to write to.
        /// </param>
        /// <param name="value">
        ///   The series to convert.
        /// </param>
        /// <param name="options">
        ///   An object that specifies serialization options to use.
        /// </param>
        public override void Write(Utf8JsonWriter writer, ISeries value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WriteString(TypeNameProperty, TypeName);
            // The MRI is written as a fully qualified string but read back below as a plain string
            // value, and that string is passed to the Series constructor unchanged.
            writer.WriteString(MriProperty, value.Mri.ToFullyQualifiedString());
            writer.WriteString(VariableNameProperty, value.VariableName);

            writer.WriteEndObject();
        }

        /// <summary>
        ///   Reads a series from JSON.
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
        ///   The deserialized series.
        /// </returns>
        public override ISeries Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The reader must be on the object's StartObject token when the serializer calls this
            // converter.
            Debug.Assert(reader.TokenType == JsonTokenType.StartObject);

            StringValueVariable mri = new StringValueVariable();
            StringValueVariable variableName = new StringValueVariable();

            // Any property other than Mri and VariableName, including TypeName, goes to Skip, so
            // nested values under unknown keys are consumed entirely.
            while (reader.IsReadToken())
            {
                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    if (reader.ValueTextEquals(MriProperty.EncodedUtf8Bytes))
                    {
                        mri = reader.ReadStringValueVariable();
                    }
                    else if (reader.ValueTextEquals(VariableNameProperty.EncodedUtf8Bytes))
                    {
                        variableName = reader.ReadStringValueVariable();
                    }
                    else
                    {
                        reader.Skip();
                    }
                }
            }

            // Missing keys leave fresh StringValueVariable values, so the Series is built even
            // from an empty object.
            return new Series(mri.Value, variableName.Value);
        }
    }
}
