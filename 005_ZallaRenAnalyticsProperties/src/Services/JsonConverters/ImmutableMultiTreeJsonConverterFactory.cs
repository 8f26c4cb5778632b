/*
 * Serializes trees whose nodes hold a value and child trees as nested JSON objects, each with a
 * Value and a Children array. The factory accepts the tree interface and the immutable tree class,
 * and builds one TreeConverter per value type. Reading recurses through the object and always
 * yields ImmutableMultiTree nodes. Writing walks any IMultiTree depth first and hands each value
 * back to the serializer with the same options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Implements a custom converter for <see cref="IMultiTree{T}"/> and <see cref="ImmutableMultiTree{T}"/>:
    /// a tree is written as its value and its children, <c>{"Value": v, "Children": [...]}</c>, and
    /// read back as an <see cref="ImmutableMultiTree{T}"/>.
    /// </summary>
    public sealed class ImmutableMultiTreeJsonConverterFactory : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert)
            => typeToConvert.IsGenericType
               && (typeToConvert.GetGenericTypeDefinition() == typeof(IMultiTree<>) || typeToConvert.GetGenericTypeDefinition() == typeof(ImmutableMultiTree<>));

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
        {
            var valueType = typeToConvert.GetGenericArguments()[0];
            // For IMultiTree<int> this makes TreeConverter<int, IMultiTree<int>>, and for
            // ImmutableMultiTree<int> it makes TreeConverter<int, ImmutableMultiTree<int>>. The
            // node that Read builds casts to either one.
            var converterType = typeToConvert.GetGenericTypeDefinition() == typeof(IMultiTree<>)
                ? typeof(TreeConverter<,>).MakeGenericType(valueType, typeof(IMultiTree<>).MakeGenericType(valueType))
                : typeof(TreeConverter<,>).MakeGenericType(valueType, typeToConvert);
            return (JsonConverter)Activator.CreateInstance(converterType)!;
        }

        private sealed class TreeConverter<T, TTree> : JsonConverter<TTree>
            where TTree : class, IMultiTree<T>
        {
            public override TTree? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
                => (TTree?)(object?)ReadTree(ref reader, options);

            /// <summary>
            /// Starts on the node's first token and stops on its closing brace, which is where the
            /// serializer and the child loop expect the reader to be. Names match
            /// case-insensitively, so camel-case input also loads.
            /// </summary>
            private static ImmutableMultiTree<T>? ReadTree(ref Utf8JsonReader reader, JsonSerializerOptions options)
            {
                if (reader.TokenType == JsonTokenType.Null)
                    return null;
                if (reader.TokenType != JsonTokenType.StartObject)
                    throw new JsonException("A tree is a JSON object.");

                // An object with no Value member yields default(T), for example 0 for int.
                T value = default!;
                var children = new List<IMultiTree<T>>();
                while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
                {
                    var name = reader.GetString();
                    reader.Read();
                    if (string.Equals(name, nameof(IMultiTree<T>.Value), StringComparison.OrdinalIgnoreCase))
                    {
                        value = JsonSerializer.Deserialize<T>(ref reader, options)!;
                    }
                    else if (string.Equals(name, nameof(IMultiTree<T>.Children), StringComparison.OrdinalIgnoreCase) && reader.TokenType == JsonTokenType.StartArray)
                    {
                        // Array elements must be objects or null. Nulls are dropped, and any other
                        // token makes the nested call throw. A repeated Children member appends to
                        // the same list.
                        while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                        {
                            if (ReadTree(ref reader, options) is { } child)
                                children.Add(child);
                        }
                    }
                    else
                    {
                        // Unknown members, and a Children value that is not an array, are skipped
                        // along with all their nested content.
                        reader.Skip();
                    }
                }

                return new ImmutableMultiTree<T>(value, children.ToArray(), null!);
            }

            public override void Write(Utf8JsonWriter writer, TTree value, JsonSerializerOptions options)
                => WriteTree(writer, value, options);

            private static void WriteTree(Utf8JsonWriter writer, IMultiTree<T> tree, JsonSerializerOptions options)
            {
                writer.WriteStartObject();
                // Names are written as Value and Children, whatever naming policy the options set.
                writer.WritePropertyName(nameof(IMultiTree<T>.Value));
                JsonSerializer.Serialize(writer, tree.Value, options);
                writer.WriteStartArray(nameof(IMultiTree<T>.Children));
                // A null Children is written as an empty array.
                foreach (var child in tree.Children ?? Enumerable.Empty<IMultiTree<T>>())
                    WriteTree(writer, child, options);
                writer.WriteEndArray();
                writer.WriteEndObject();
            }
        }
    }
}
