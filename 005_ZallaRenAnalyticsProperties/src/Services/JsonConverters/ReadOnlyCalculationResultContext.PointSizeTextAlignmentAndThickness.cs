/*
 * Supplies System.Text.Json contract metadata for the WPF types Point, Size, TextAlignment and
 * Thickness, and for nullable Point and TextAlignment, as part of the partial
 * ReadOnlyCalculationResultContext. Each public property fetches its JsonTypeInfo once through
 * Options.GetTypeInfo and caches it in a backing field. Each Create_ method builds that metadata
 * for the given options unless a runtime custom converter supplies it. In every case the result is
 * tagged with this context as its resolver. Point, Size and Thickness also get writers that emit
 * their members directly with the cached PropName_ names.
 */
#nullable enable annotations

using System;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes a Point as an object with two numbers, X then Y, under the names held in
        /// PropName_X and PropName_Y, so a point at 3, 4 gives the numbers 3 and 4 in that order.
        /// This writer only serializes; reading a Point is left to whatever metadata the options
        /// resolve for it.
        /// </summary>
        private void PointSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Windows.Point value)
        {
            writer.WriteStartObject();
            writer.WriteNumber(PropName_X, value.X);
            writer.WriteNumber(PropName_Y, value.Y);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
#pragma warning disable 56500 // https://github.com/dotnet/roslyn-analyzers/issues/5628
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Nullable<global::System.Windows.Point>> NullablePoint
        {
            // The first access asks Options for the metadata and stores it in _NullablePoint, and
            // later accesses return the stored instance. The cast expects Options to return
            // metadata typed exactly for Point?.
            get => _NullablePoint ?? (_NullablePoint = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Nullable<global::System.Windows.Point>>)Options.GetTypeInfo(typeof(global::System.Nullable<global::System.Windows.Point>)));
        }
#pragma warning restore 56500

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Nullable<global::System.Windows.Point>> Create_NullablePoint(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the helper yields a type info through the out parameter, the converter-based
            // metadata below is skipped and that type info is used as it is.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Nullable<global::System.Windows.Point>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Nullable<global::System.Windows.Point>> jsonTypeInfo))
            {
                // The nullable converter builds on the converter the options give for Point,
                // writing JSON null for a missing value and the Point form otherwise.
                global::System.Text.Json.Serialization.JsonConverter customConverter = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetNullableConverter<global::System.Windows.Point>(options);
                // Value info carries no property list, so the converter alone decides the JSON
                // shape of Point?.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::System.Nullable<global::System.Windows.Point>>(options, customConverter);
            }

            // Set on both paths, so metadata taken from a runtime custom converter is also tagged
            // with this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
#pragma warning disable 56500 // https://github.com/dotnet/roslyn-analyzers/issues/5628
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Size> Size
        {
            // Cached in _Size on the first access; later reads skip Options entirely.
            get => _Size ?? (_Size = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Size>)Options.GetTypeInfo(typeof(global::System.Windows.Size)));
        }
#pragma warning restore 56500

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Size> Create_Size(global::System.Text.Json.JsonSerializerOptions options)
        {
            // As with the other types, a runtime custom converter from the options takes
            // precedence over the object metadata built in this block.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Windows.Size>(options, out var jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::System.Windows.Size>
                {
                    // Deserialization starts from default(Size), a zero width and height, and then
                    // applies Width and Height as they are read from the JSON.
                    ObjectCreator = static () => default,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SizePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::System.Windows.Size).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = SizeSerializeHandler,
                };

                // Builds object metadata whose property list comes lazily from SizePropInit and
                // whose fast writer is SizeSerializeHandler.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::System.Windows.Size>(options, objectInfo);
                // Null here leaves number handling to whatever the options specify rather than
                // setting its own.
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes the three Size members in the same order SizeSerializeHandler writes them:
        /// IsEmpty, Width and Height.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SizePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array length must match the three entries filled below; an added member needs
            // both a bigger array and a new slot.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            // IsEmpty has a getter and no setter, so it appears in the output, but a value read
            // for it is not applied to the Size being built.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Size),
                Converter = null,
                Getter = static (obj) => ((global::System.Windows.Size)obj).IsEmpty,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsEmpty",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Size).GetProperty("IsEmpty", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info0);
            // The setter uses Unsafe.Unbox to get a reference into the boxed Size, so the
            // assignment changes the box the deserializer holds; a plain cast would copy the
            // struct and the new Width would be lost.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Size),
                Converter = null,
                Getter = static (obj) => ((global::System.Windows.Size)obj).Width,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.Unbox<global::System.Windows.Size>(obj).Width = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Width",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Size).GetProperty("Width", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info1);
            // Height mirrors Width, including the in-place write through the unboxed reference.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Size),
                Converter = null,
                Getter = static (obj) => ((global::System.Windows.Size)obj).Height,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.Unbox<global::System.Windows.Size>(obj).Height = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Height",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Size).GetProperty("Height", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info2);
            return properties;
        }

        /// <summary>
        /// Writes the same three members as SizePropInit lists, in the same order, with no
        /// per-property lookup; a Size of 10 by 20 gives false, 10 and 20.
        /// </summary>
        private void SizeSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Windows.Size value)
        {
            writer.WriteStartObject();
            writer.WriteBoolean(PropName_IsEmpty, value.IsEmpty);
            writer.WriteNumber(PropName_Width, value.Width);
            writer.WriteNumber(PropName_Height, value.Height);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
#pragma warning disable 56500 // https://github.com/dotnet/roslyn-analyzers/issues/5628
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.TextAlignment> TextAlignment
        {
            // Cached in _TextAlignment after the first Options lookup.
            get => _TextAlignment ?? (_TextAlignment = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.TextAlignment>)Options.GetTypeInfo(typeof(global::System.Windows.TextAlignment)));
        }
#pragma warning restore 56500

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.TextAlignment> Create_TextAlignment(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Windows.TextAlignment>(options, out var jsonTypeInfo))
            {
                // Without a custom converter, the enum converter from JsonMetadataServices handles
                // TextAlignment, and the value info exposes no properties.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::System.Windows.TextAlignment>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::System.Windows.TextAlignment>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
#pragma warning disable 56500 // https://github.com/dotnet/roslyn-analyzers/issues/5628
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Nullable<global::System.Windows.TextAlignment>> NullableTextAlignment
        {
            // Cached in _NullableTextAlignment on the first access.
            get => _NullableTextAlignment ?? (_NullableTextAlignment = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Nullable<global::System.Windows.TextAlignment>>)Options.GetTypeInfo(typeof(global::System.Nullable<global::System.Windows.TextAlignment>)));
        }
#pragma warning restore 56500

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Nullable<global::System.Windows.TextAlignment>> Create_NullableTextAlignment(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Nullable<global::System.Windows.TextAlignment>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Nullable<global::System.Windows.TextAlignment>> jsonTypeInfo))
            {
                // Wraps the TextAlignment converter the options resolve, so a null value becomes
                // JSON null and any other value is written as the plain enum.
                global::System.Text.Json.Serialization.JsonConverter customConverter = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetNullableConverter<global::System.Windows.TextAlignment>(options);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::System.Nullable<global::System.Windows.TextAlignment>>(options, customConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
#pragma warning disable 56500 // https://github.com/dotnet/roslyn-analyzers/issues/5628
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Thickness> Thickness
        {
            // Cached in _Thickness on the first access; the cast expects Options to return
            // metadata for Thickness.
            get => _Thickness ?? (_Thickness = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Thickness>)Options.GetTypeInfo(typeof(global::System.Windows.Thickness)));
        }
#pragma warning restore 56500

        /// <summary>
        /// Follows the same steps as Create_Size, with the members supplied by ThicknessPropInit
        /// and written by ThicknessSerializeHandler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Windows.Thickness> Create_Thickness(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Windows.Thickness>(options, out var jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::System.Windows.Thickness>
                {
                    // Reading starts from default(Thickness) before the properties found in the
                    // JSON are applied.
                    ObjectCreator = static () => default,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ThicknessPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::System.Windows.Thickness).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ThicknessSerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::System.Windows.Thickness>(options, objectInfo);
                // Null keeps the number handling set on the options in force for Thickness.
                jsonTypeInfo.NumberHandling = null;
            }

            // Tags the result with this context on both the custom-converter path and the
            // object-metadata path.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
