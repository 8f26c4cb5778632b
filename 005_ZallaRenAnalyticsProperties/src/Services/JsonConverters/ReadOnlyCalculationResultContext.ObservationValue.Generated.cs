#pragma warning disable CS0162
#pragma warning disable CS8714
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;
public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext
{
    /// <summary>
    /// Returns the property metadata for ObservationValue, built fresh from the given options on
    /// each call. The array index order (Value, ValueAsInteger, ValueAsZeroIfMissing, IsMissing,
    /// IsForecast, IsRevision, IsError, IsTrue, Properties) is the order the metadata path writes
    /// members. It matches the order of the writes in ObservationValueSerializeHandler, so both
    /// paths produce the same member sequence.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ObservationValuePropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // The length is fixed at nine and must equal the number of slots filled below. Adding a
        // property without raising it throws IndexOutOfRangeException, and raising it without
        // filling a slot leaves a null entry in the returned array.
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[9];
#pragma warning disable CA1861 // Avoid constant arrays as arguments
        // Every descriptor in this method has Setter set to null, so the serializer can read these
        // values but can never assign them while deserializing. JsonPropertyName is null, so the
        // JSON name is PropertyName after any naming policy in the options is applied. The Getter
        // casts the boxed object to ObservationValue, and it throws InvalidCastException if it is
        // given any other type.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Common.Entities.ObservationValue),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Common.Entities.ObservationValue)obj).Value,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Value",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
        });
        // ValueAsInteger is described as an int. With NumberHandling null, it follows the options'
        // number handling, so it is written as a plain JSON number unless the options say
        // otherwise.
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Common.Entities.ObservationValue),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Common.Entities.ObservationValue)obj).ValueAsInteger,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ValueAsInteger",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetProperty("ValueAsInteger", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
        });
        // ValueAsZeroIfMissing is a separate double getter. It is written alongside Value, so both
        // numbers appear in the output even when they are equal.
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Common.Entities.ObservationValue),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Common.Entities.ObservationValue)obj).ValueAsZeroIfMissing,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ValueAsZeroIfMissing",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetProperty("ValueAsZeroIfMissing", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
        });
        // IsMissing is the first of five bool flags in slots 3 to 7. Each one is read through its
        // own getter, and none depends on another.
        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Common.Entities.ObservationValue),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Common.Entities.ObservationValue)obj).IsMissing,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IsMissing",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetProperty("IsMissing", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
        });
        // IsForecast follows the same read-only bool pattern and sits in slot 4.
        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Common.Entities.ObservationValue),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Common.Entities.ObservationValue)obj).IsForecast,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IsForecast",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetProperty("IsForecast", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
        });
        // IsRevision sits in slot 5. Its getter is as independent of the other flags as theirs are
        // of it.
        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Common.Entities.ObservationValue),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Common.Entities.ObservationValue)obj).IsRevision,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IsRevision",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetProperty("IsRevision", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
        });
        // IsError sits in slot 6 with the same settings as the other flags.
        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Common.Entities.ObservationValue),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Common.Entities.ObservationValue)obj).IsError,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IsError",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetProperty("IsError", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
        });
        // IsTrue sits in slot 7 and is the last scalar member before the nested object.
        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Common.Entities.ObservationValue),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Common.Entities.ObservationValue)obj).IsTrue,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IsTrue",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetProperty("IsTrue", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
        });
        // Properties is the only non-primitive member. Because Converter is null, its value is
        // serialized with whatever metadata or converter the options resolve for
        // ObservationProperties, not with a converter fixed here.
        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.ObservationProperties>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.ObservationProperties>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.Common.Entities.ObservationValue),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.Common.Entities.ObservationValue)obj).Properties,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Properties",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ObservationValue).GetProperty("Properties", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Entities.ObservationProperties), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
        });
#pragma warning restore CA1861 // Avoid constant arrays as arguments
        // The caller receives the fully populated array, and no descriptor is cached by this
        // method.
        return properties;
    }

    /// <summary>
    /// Writes one ObservationValue as a JSON object in a fixed order. Keys come from the PropName_
    /// members, not from the descriptors, so ignore conditions set in the options are not consulted
    /// here. Each scalar is written with a typed writer call, and only Properties goes back through
    /// JsonSerializer.
    /// </summary>
    private void ObservationValueSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.Common.Entities.ObservationValue value)
    {
        // Opens the object that WriteEndObject closes at the end of this handler. An exception
        // from any write in between leaves the writer with the object still open.
        writer.WriteStartObject();
        // Utf8JsonWriter.WriteNumber with a double throws ArgumentException for NaN or infinity. A
        // Value of double.NaN therefore stops serialization here instead of being written out.
        writer.WriteNumber(PropName_Value, value.Value);
        writer.WriteNumber(PropName_ValueAsInteger, value.ValueAsInteger);
        // ValueAsZeroIfMissing is written with the same double overload as Value, so the same NaN
        // and infinity rule applies to it.
        writer.WriteNumber(PropName_ValueAsZeroIfMissing, value.ValueAsZeroIfMissing);
        // The five flags are written as JSON true or false literals in the same slot order as the
        // metadata array.
        writer.WriteBoolean(PropName_IsMissing, value.IsMissing);
        writer.WriteBoolean(PropName_IsForecast, value.IsForecast);
        writer.WriteBoolean(PropName_IsRevision, value.IsRevision);
        writer.WriteBoolean(PropName_IsError, value.IsError);
        writer.WriteBoolean(PropName_IsTrue, value.IsTrue);
        // The name is written on its own first, and the next call writes the value that belongs to
        // that name. Swapping these two lines, or writing anything between them, would produce
        // invalid JSON.
        writer.WritePropertyName(PropName_Properties);
        // Passing the ObservationProperties type info keeps the nested value on the same context's
        // metadata instead of resolving it by reflection at run time.
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.Properties, ObservationProperties);
        writer.WriteEndObject();
    }
}
