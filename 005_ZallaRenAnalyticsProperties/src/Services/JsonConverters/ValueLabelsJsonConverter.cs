/*
 * Converts ValueLabels to and from JSON with a hand-written System.Text.Json converter. Write
 * emits the metadata strings and flags, the attribute list through the source-generated
 * ReadOnlyCalculationResultContext, and then a nested object that maps each label key to its
 * string form. Read walks the property tokens and fills local variables, which keep their defaults
 * when a property is absent. It stores the attributes and two flags in instance fields, reads the
 * nested label object into a writeable map, and derives a second map of localized labels. It then
 * builds a ValueLabels from all of these, so Write and Read must agree on the property names and
 * shapes.
 */
using ZallaRen.Common.Entities;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using global::ZallaRen.AnalyticsProperties.Services.JsonConverters;
    using System;
    using System.Diagnostics;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using System.Collections.Generic;

    /// <summary>
    ///   Converts <see cref="ValueLabels" /> to and from JSON.
    /// </summary>
    public partial class ValueLabelsJsonConverter : JsonConverter<ValueLabels>
    {
        /// <summary>
        /// The JSON keys come from ReadOnlyMetaSeries member names through nameof, so renaming
        /// those members changes the wire format. Encoding each key once here lets Write emit it,
        /// and Read compare it with ValueTextEquals, without re-encoding on every call.
        /// </summary>
        private static readonly JsonEncodedText TypeNameProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.TypeName));
        private static readonly JsonEncodedText NameProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.Name));
        private static readonly JsonEncodedText EnumeratedByProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.EnumeratedBy));
        private static readonly JsonEncodedText IsFrequencyDependentProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.IsFrequencyDependent));
        private static readonly JsonEncodedText IsAggregationDependentProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.IsAggregationDependent));
        private static readonly JsonEncodedText IsFrequencyVariantProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.IsFrequencyVariant));
        private static readonly JsonEncodedText IsAggregationVariantProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.IsAggregationVariant));
        private static readonly JsonEncodedText SupportsSeasonallyAdjustedFrequencyProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.SupportsSeasonallyAdjustedFrequency));
        private static readonly JsonEncodedText SupportsUnadjustedFrequencyProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.SupportsUnadjustedFrequency));
        private static readonly JsonEncodedText ValueTypeProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.ValueType));
        private static readonly JsonEncodedText UnitsProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.Units));
        private static readonly JsonEncodedText AttributesProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.Attributes));
        private static readonly JsonEncodedText CreateByFrequencyProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.CreateByFrequency));
        private static readonly JsonEncodedText HasNonCreatableAttributesProperty = JsonEncodedText.Encode(nameof(ReadOnlyMetaSeries.HasNonCreatableAttributes));
        /// <summary>
        /// Unlike the other keys, the key of the nested label object comes from
        /// StringLocalizer.ValueLabels, not from a member name.
        /// </summary>
        private static readonly JsonEncodedText ValueLabelsProperty = JsonEncodedText.Encode(StringLocalizer.ValueLabels);

        /// <summary>
        /// Read and ReadAttributes fill these fields, and Read passes them to the ValueLabels
        /// constructor. Read resets all three at its start, so values from an earlier Read on the
        /// same converter instance don't carry over.
        /// </summary>
        private List<SerializableMetaAttributeValue> attributeValues;
        private bool createByFrequency;
        private bool hasNonCreatableAttributes;


        /// <summary>
        ///   Serializable form of <see cref="ValueLabels" />.
        /// </summary>
        public class SerializableValueLabels
        {
        }

        /// <summary>
        ///   Writes <see cref="ValueLabels" /> as JSON.
        /// </summary>
        /// <param name="writer">
        ///   The writer to write to.
        /// </param>
        /// <param name="value">
        ///   The <see cref="ValueLabels" />to convert.
        /// </param>
        /// <param name="options">
        ///   An object that specifies serialization options to use.
        /// </param>
        public override void Write(Utf8JsonWriter writer, ValueLabels value, JsonSerializerOptions options)
        {
            // Writes a flat object in a fixed order. Read matches keys by name, so it doesn't
            // depend on this order.
            writer.WriteStartObject();

            // TypeName is written from the value, but Read has no branch for it, so on reading it
            // falls through to Skip.
            writer.WriteString(TypeNameProperty, value.TypeName);
            writer.WriteString(NameProperty, value.Name);
            writer.WriteString(EnumeratedByProperty, value.EnumeratedBy);
            writer.WriteBoolean(IsFrequencyDependentProperty, value.IsFrequencyDependent);
            writer.WriteBoolean(IsAggregationDependentProperty, value.IsAggregationDependent);
            writer.WriteBoolean(IsFrequencyVariantProperty, value.IsFrequencyVariant);
            writer.WriteBoolean(IsAggregationVariantProperty, value.IsAggregationVariant);
            writer.WriteBoolean(SupportsSeasonallyAdjustedFrequencyProperty, value.SupportsSeasonallyAdjustedFrequency);
            writer.WriteBoolean(SupportsUnadjustedFrequencyProperty, value.SupportsUnadjustedFrequency);
            writer.WriteString(ValueTypeProperty, value.ValueType);
            writer.WriteString(UnitsProperty, value.Units);
            // Attributes are written as a JSON array through the generated IEnumerable type info.
            // Read expects that array and deserializes it as a List of the same element type.
            writer.WritePropertyName(AttributesProperty);
            JsonSerializer.Serialize(writer, value.AttributeValues, ReadOnlyCalculationResultContext.Default.IEnumerableSerializableMetaAttributeValue);
            writer.WriteBoolean(CreateByFrequencyProperty, value.CreateByFrequency);
            writer.WriteBoolean(HasNonCreatableAttributesProperty, value.HasNonCreatableAttributes);

            // Label pairs go in their own nested object rather than in the outer object, so a
            // label key can't clash with a metadata key such as Name or Units.
            writer.WritePropertyName(ValueLabelsProperty);
            writer.WriteStartObject();

            // Each map key becomes one property name. For example, a map with key "1" whose
            // entry's ToString gives "Low" is written as "1": "Low".
            foreach (string key in value.ValueLabelMap.Keys)
            {
                writer.WritePropertyName(key);
                writer.WriteStringValue(GetValueLabelAsString(value, key));
            }

            writer.WriteEndObject();

            writer.WriteEndObject();
        }

        /// <summary>
        ///   Reads <see cref="ValueLabels" /> as JSON.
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
        ///   The deserialized <see cref="ValueLabels" />.
        /// </returns>
        public override ValueLabels Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Read must be called with the reader on the object's StartObject token, which is
            // where the serializer leaves it for a converter.
            Debug.Assert(reader.TokenType == JsonTokenType.StartObject);

            // These defaults stand in for any property missing from the JSON, so a partial object
            // still builds a ValueLabels.
            StringValueVariable name = new StringValueVariable();
            BooleanVariable isFrequencyDependent = new BooleanVariable();
            BooleanVariable isAggregationDependent = new BooleanVariable();
            BooleanVariable isFrequencyVariant = new BooleanVariable();
            BooleanVariable isAggregationVariant = new BooleanVariable();
            BooleanVariable supportsSeasonallyAdjustedFrequency = new BooleanVariable();
            BooleanVariable supportsUnadjustedFrequency = new BooleanVariable();
            StringValueVariable valueType = new StringValueVariable();
            StringValueVariable units = new StringValueVariable();
            StringValueVariable enumeratedBy = new StringValueVariable();

            WriteableValueLabels valueLabels = new WriteableValueLabels();
            WriteableValueLabels modifiedValueLabels = new WriteableValueLabels();

            // Resetting here means that if the JSON has no Attributes, CreateByFrequency or
            // HasNonCreatableAttributes property, the result gets an empty list and false, not
            // leftovers from an earlier call.
            this.attributeValues = new List<SerializableMetaAttributeValue>();
            this.createByFrequency = false;
            this.hasNonCreatableAttributes = false;

            while (reader.IsReadToken())
            {
                // Only property-name tokens are matched. Each branch consumes its property's
                // value, so the loop doesn't come back to a value token.
                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    if (reader.ValueTextEquals(NameProperty.EncodedUtf8Bytes))
                    {
                        name = reader.ReadStringValueVariable();
                    }
                    else if (reader.ValueTextEquals(EnumeratedByProperty.EncodedUtf8Bytes))
                    {
                        enumeratedBy = reader.ReadStringValueVariable();
                    }
                    else if (reader.ValueTextEquals(IsFrequencyDependentProperty.EncodedUtf8Bytes))
                    {
                        isFrequencyDependent = reader.ReadBooleanVariable(false);
                    }
                    else if (reader.ValueTextEquals(IsAggregationDependentProperty.EncodedUtf8Bytes))
                    {
                        isAggregationDependent = reader.ReadBooleanVariable(false);
                    }
                    else if (reader.ValueTextEquals(IsFrequencyVariantProperty.EncodedUtf8Bytes))
                    {
                        isFrequencyVariant = reader.ReadBooleanVariable(false);
                    }
                    else if (reader.ValueTextEquals(IsAggregationVariantProperty.EncodedUtf8Bytes))
                    {
                        isAggregationVariant = reader.ReadBooleanVariable(false);
                    }
                    else if (reader.ValueTextEquals(SupportsSeasonallyAdjustedFrequencyProperty.EncodedUtf8Bytes))
                    {
                        supportsSeasonallyAdjustedFrequency = reader.ReadBooleanVariable(false);
                    }
                    else if (reader.ValueTextEquals(SupportsUnadjustedFrequencyProperty.EncodedUtf8Bytes))
                    {
                        supportsUnadjustedFrequency = reader.ReadBooleanVariable(false);
                    }
                    else if (reader.ValueTextEquals(ValueTypeProperty.EncodedUtf8Bytes))
                    {
                        valueType = reader.ReadStringValueVariable();
                    }
                    else if (reader.ValueTextEquals(UnitsProperty.EncodedUtf8Bytes))
                    {
                        units = reader.ReadStringValueVariable();
                    }
                    else if (reader.ValueTextEquals(AttributesProperty.EncodedUtf8Bytes))
                    {
                        // Moves from the property name onto the StartArray token that
                        // ReadAttributes asserts.
                        reader.Read();
                        ReadAttributes(ref reader, ReadOnlyCalculationResultContext.Default.ListSerializableMetaAttributeValue);
                    }
                    else if (reader.ValueTextEquals(CreateByFrequencyProperty.EncodedUtf8Bytes))
                    {
                        // Moves onto the value token. GetBoolean throws InvalidOperationException
                        // if that token isn't true or false.
                        reader.Read();
                        this.createByFrequency = reader.GetBoolean();
                    }
                    else if (reader.ValueTextEquals(HasNonCreatableAttributesProperty.EncodedUtf8Bytes))
                    {
                        reader.Read();
                        this.hasNonCreatableAttributes = reader.GetBoolean();
                    }
                    else if (reader.ValueTextEquals(ValueLabelsProperty.EncodedUtf8Bytes))
                    {
                        // Moves onto the nested object's StartObject token, which ReadValueLabels
                        // asserts, before its properties are read.
                        reader.Read();
                        ReadValueLabels(ref reader, valueLabels);
                    }
                    else
                    {
                        // On a property-name token, Skip moves past that property's whole value,
                        // including nested objects or arrays. This is what lets unknown
                        // properties, and TypeName, be ignored.
                        reader.Skip();
                    }
                }
            }

            // modifiedValueLabels starts empty. A key is added to it only when GetObjectValueKey
            // returns something other than the key itself, and its label is re-localized from the
            // string form of the entry already read.
            foreach (string key in valueLabels.Keys)
            {
                if (key != modifiedValueLabels.GetObjectValueKey(key))
                {
                    modifiedValueLabels.AddDiscrete(key, LocalizeValueLabel(key, valueLabels[key].ToString()));
                }
            }

            // Both maps are passed on: valueLabels holds every pair read, and modifiedValueLabels
            // holds only the keys selected by the loop above.
            return new ValueLabels(
                enumeratedBy.Value,
                valueType.Value,
                isFrequencyDependent.Value,
                isAggregationDependent.Value,
                isFrequencyVariant.Value,
                isAggregationVariant.Value,
                supportsSeasonallyAdjustedFrequency.Value,
                supportsUnadjustedFrequency.Value,
                units.Value,
                this.createByFrequency,
                this.hasNonCreatableAttributes,
                this.attributeValues,
                valueLabels,
                modifiedValueLabels);
        }

        /// <summary>
        /// Returns an empty string when the key is missing. Write only passes keys taken from
        /// ValueLabelMap itself, so on that path the lookup always succeeds.
        /// </summary>
        private static string GetValueLabelAsString(ValueLabels valueLabels, string key)
        {
            return valueLabels.ValueLabelMap.ContainsKey(key)
              ? valueLabels.ValueLabelMap[key].ToString()
              : string.Empty;
        }

        /// <summary>
        /// Expects the reader on StartArray and deserializes the whole array with the generated
        /// List type info. The as cast leaves attributeValues null if the result isn't a List of
        /// SerializableMetaAttributeValue.
        /// </summary>
        private void ReadAttributes(ref Utf8JsonReader reader, JsonTypeInfo jsonTypeInfo)
        {
            Debug.Assert(reader.TokenType == JsonTokenType.StartArray);

            this.attributeValues = JsonSerializer.Deserialize(ref reader, jsonTypeInfo) as List<SerializableMetaAttributeValue>;
        }

        /// <summary>
        /// Adds one entry to valueLabels for each property of the nested object: the property name
        /// is the key and the string value, passed through LocalizeValueLabel, is the label.
        /// </summary>
        private void ReadValueLabels(ref Utf8JsonReader reader, WriteableValueLabels valueLabels)
        {
            Debug.Assert(reader.TokenType == JsonTokenType.StartObject);

            while (reader.IsReadToken())
            {
                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    //// Value labels always serialized as integers. A schema can override this by calling valueLabels.Add
                    //// with a string key if that is really what they want.
                    string key = reader.GetString();
                    // The key is read with GetString before ReadAndGetStringValue is called,
                    // because the reader is on the property-name token only until the value is
                    // read.
                    valueLabels.Add(key, LocalizeValueLabel(key, reader.ReadAndGetStringValue()));
                }
                else
                {
                    reader.Skip();
                }
            }

            reader.Skip();
        }
    }
}
