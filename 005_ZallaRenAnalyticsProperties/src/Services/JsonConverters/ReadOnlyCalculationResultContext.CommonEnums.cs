/*
 * Supplies System.Text.Json metadata for the Grading type and for several enum types, inside a
 * serializer context that is also a type info resolver. For Grading it builds three property
 * descriptors (Value, Text, Description), a direct writer that emits them as one JSON object, and
 * matching constructor parameter descriptors. The property setters all throw, so the parameter
 * list is what lets a Grading be read back from JSON. Each enum gets a public property that caches
 * the JsonTypeInfo it fetches from Options. Each enum also gets a private Create_ method that
 * builds that info, preferring a converter registered in the options over the library's enum
 * converter.
 */
#nullable disable
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Reflection;
using System.CodeDom.Compiler;
using Exc = System.InvalidOperationException;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns the descriptors in the fixed order Value, Text, Description. Each getter casts
        /// its object to Grading, so the descriptors only work on Grading instances.
        /// </summary>
        private static JsonPropertyInfo[] GradingPropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of descriptors stored below; adding a property
            // means growing the array and adding an index.
            var properties = new JsonPropertyInfo[3];
            // Value is a double. A null Converter and null NumberHandling leave both to the
            // options. The setter throws InvalidOperationException, so a value can only arrive
            // through the constructor parameters in GradingCtorParamInit.
            var info = new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.Common.Enums.Grading),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.Common.Enums.Grading)obj).Value,
                    Setter = static (obj, value) => throw new Exc("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Value",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Enums.Grading).GetProperty("Value", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(double), Array.Empty<Type>(), null)
                };

            // Text descriptor. A null JsonPropertyName means the JSON name comes from
            // PropertyName, passed through any naming policy in the options.
            // AttributeProviderFactory finds the property by reflection, by name and type with no
            // index parameters; after a rename, GetProperty returns null.
            var info2 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.Common.Enums.Grading),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.Common.Enums.Grading)obj).Text,
                    Setter = static (obj, value) => throw new Exc("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Text",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Enums.Grading).GetProperty("Text", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                };

            // Description descriptor, built the same way as Text, with a string getter and a
            // throwing setter.
            var info3 = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.Common.Enums.Grading),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.Common.Enums.Grading)obj).Description,
                    Setter = static (obj, value) => throw new Exc("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Description",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Enums.Grading).GetProperty("Description", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
                };

            // CreatePropertyInfo binds each descriptor to these options; the index decides where
            // each property sits in the array.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Marking Text as non-nullable for get and set lets options that respect nullable
            // annotations reject a null Text. Value is a double and needs no flag.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // Description gets the same non-nullable marking as Text.
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes a Grading straight to the writer without consulting the property descriptors. A
        /// null Grading becomes a JSON null and nothing else is written.
        /// </summary>
        private void GradingSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.Common.Enums.Grading value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Opens one object; the three writes below decide the order of fields in the output.
            writer.WriteStartObject();

            // The names come from the PropName_ fields, not from any naming policy. For example,
            // Value 2.5, Text "B" and Description "Good" produce an object holding 2.5, "B" and
            // "Good" in that order. A null Text or Description is written as a JSON null.
            writer.WriteNumber(PropName_Value, value.Value);
            writer.WriteString(PropName_Text, value.Text);
            writer.WriteString(PropName_Description, value.Description);

            // The closing call must follow all three writes, or the writer is left with an open
            // object.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the three constructor arguments by position 0, 1 and 2, which must match the
        /// order of the constructor's parameters. With HasDefaultValue false, a missing JSON
        /// property leaves its argument at the type default: 0 for Value, null for the strings.
        /// That holds unless the options demand constructor parameters.
        /// </summary>
        private static JsonParameterInfoValues[] GradingCtorParamInit() => new JsonParameterInfoValues[]
            {
                new JsonParameterInfoValues
                {
                    // The reader binds a JSON property to this argument by matching this name, so
                    // it has to agree with the property names above.
                    Name = "Value",
                    ParameterType = typeof(double),
                    Position = 0,
                    HasDefaultValue = false,
                    DefaultValue = null,
                    IsNullable = false
                },
                new JsonParameterInfoValues
                {
                    Name = "Text",
                    ParameterType = typeof(string),
                    Position = 1,
                    HasDefaultValue = false,
                    DefaultValue = null,
                    IsNullable = false
                },
                new JsonParameterInfoValues
                {
                    Name = "Description",
                    ParameterType = typeof(string),
                    Position = 2,
                    HasDefaultValue = false,
                    DefaultValue = null,
                    IsNullable = false
                }
            };

        /// <summary>
        /// Caches on first use: asks Options for the info, casts it, stores it in the field, and
        /// returns the stored value afterwards. The cast succeeds only if the options resolve the
        /// enum to a JsonTypeInfo of exactly this type.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Enums.LegendLayoutMode> LegendLayoutMode => _LegendLayoutMode ?? (_LegendLayoutMode = (JsonTypeInfo<global::ZallaRen.Common.Enums.LegendLayoutMode>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Enums.LegendLayoutMode)));

        /// <summary>
        /// If the options hold a custom converter for the enum,
        /// TryGetTypeInfoForRuntimeCustomConverter builds the info from it. Otherwise the library's
        /// enum converter is used, which writes numbers unless the options change that.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Enums.LegendLayoutMode> Create_LegendLayoutMode(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Enums.LegendLayoutMode>(options, out JsonTypeInfo<global::ZallaRen.Common.Enums.LegendLayoutMode> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Enums.LegendLayoutMode>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Enums.LegendLayoutMode>(options));
            }
            // Marks the info as made by this context, so the options can tell it belongs to this
            // resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Lazily cached info for LineDirection, fetched through Options in the same way as
        /// LegendLayoutMode.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Enums.LineDirection> LineDirection => _LineDirection ?? (_LineDirection = (JsonTypeInfo<global::ZallaRen.Common.Enums.LineDirection>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Enums.LineDirection)));

        /// <summary>
        /// Same choice as Create_LegendLayoutMode: a registered custom converter first, otherwise
        /// the enum converter.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Enums.LineDirection> Create_LineDirection(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Enums.LineDirection>(options, out JsonTypeInfo<global::ZallaRen.Common.Enums.LineDirection> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Enums.LineDirection>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Enums.LineDirection>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Cached info for LineEndStyle; the field stays null until the first access.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Enums.LineEndStyle> LineEndStyle => _LineEndStyle ?? (_LineEndStyle = (JsonTypeInfo<global::ZallaRen.Common.Enums.LineEndStyle>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Enums.LineEndStyle)));

        /// <summary>
        /// Builds LineEndStyle info by the same rule and stamps this context as its resolver.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Enums.LineEndStyle> Create_LineEndStyle(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Enums.LineEndStyle>(options, out JsonTypeInfo<global::ZallaRen.Common.Enums.LineEndStyle> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Enums.LineEndStyle>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Enums.LineEndStyle>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Cached info for MarkerStyle, cast from Options.GetTypeInfo.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Enums.MarkerStyle> MarkerStyle => _MarkerStyle ?? (_MarkerStyle = (JsonTypeInfo<global::ZallaRen.Common.Enums.MarkerStyle>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Enums.MarkerStyle)));

        /// <summary>
        /// MarkerStyle info: custom converter if the options hold one, enum converter otherwise.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Enums.MarkerStyle> Create_MarkerStyle(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Enums.MarkerStyle>(options, out JsonTypeInfo<global::ZallaRen.Common.Enums.MarkerStyle> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Enums.MarkerStyle>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Enums.MarkerStyle>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Cached info for SyncScaleMode.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Enums.SyncScaleMode> SyncScaleMode => _SyncScaleMode ?? (_SyncScaleMode = (JsonTypeInfo<global::ZallaRen.Common.Enums.SyncScaleMode>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Enums.SyncScaleMode)));

        /// <summary>
        /// SyncScaleMode info, built like the other enums.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Enums.SyncScaleMode> Create_SyncScaleMode(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Enums.SyncScaleMode>(options, out JsonTypeInfo<global::ZallaRen.Common.Enums.SyncScaleMode> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Enums.SyncScaleMode>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Enums.SyncScaleMode>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Cached info for TimeAxisAbbreviationLevel.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisAbbreviationLevel> TimeAxisAbbreviationLevel => _TimeAxisAbbreviationLevel ?? (_TimeAxisAbbreviationLevel = (JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisAbbreviationLevel>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Enums.TimeAxisAbbreviationLevel)));

        /// <summary>
        /// TimeAxisAbbreviationLevel info: a converter registered in the options wins over the
        /// default enum converter.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisAbbreviationLevel> Create_TimeAxisAbbreviationLevel(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Enums.TimeAxisAbbreviationLevel>(options, out JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisAbbreviationLevel> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Enums.TimeAxisAbbreviationLevel>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Enums.TimeAxisAbbreviationLevel>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Cached info for TimeAxisManualStepUnit.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit> TimeAxisManualStepUnit => _TimeAxisManualStepUnit ?? (_TimeAxisManualStepUnit = (JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Enums.TimeAxisManualStepUnit)));

        /// <summary>
        /// Builds TimeAxisManualStepUnit info and sets this context as the originating resolver,
        /// like the other enums.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit> Create_TimeAxisManualStepUnit(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>(options, out JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Cached info for TimeAxisMinimumDetail, fetched and cast through Options on first access
        /// like the other enum properties.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail> TimeAxisMinimumDetail => _TimeAxisMinimumDetail ?? (_TimeAxisMinimumDetail = (JsonTypeInfo<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>)Options.GetTypeInfo(typeof(global::ZallaRen.Common.Enums.TimeAxisMinimumDetail)));
    }
}
