using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

/// <summary>
/// This converter is needed because, while STJ knows how to serialise classes whose properties are interfaces, it doesn't know how to set them.
/// So, we use these converters to go straight to the serialisation of the implementer class.
/// </summary>
/// <remarks>
/// See also: 
/// <br/>Source-generated JSON converters: https://learn.microsoft.com/en-us/dotnet/standard/serialization/system-text-json/source-generation-modes.
/// <br/>Serialising classes whose properties are interfaces: https://stackoverflow.com/questions/70570926/how-can-i-serialize-a-class-with-an-interface-property-using-system-text-json.
/// </remarks>
/// <typeparam name="TInterface">Type of the interface property that STJ should serialise.</typeparam>
/// <typeparam name="T">Type of the implementer class that STJ should serialise.</typeparam>
public sealed class ReadConcreteTypeJsonConverter<TInterface, T> : JsonConverter<TInterface> where T : TInterface
{
    /// <summary>
    /// Reads the JSON as the implementer T with whatever converter these options resolve for it, so
    /// T's own settings apply. The cast throws InvalidCastException if that converter is not a
    /// JsonConverter&lt;T&gt;.
    /// </summary>
    public override TInterface Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        ((JsonConverter<T>)options.GetConverter(typeof(T))).Read(ref reader, typeof(T), options);

    /// <summary>
    /// Options holding this converter cannot write TInterface values.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, TInterface value, JsonSerializerOptions options) => throw new NotSupportedException();
}
