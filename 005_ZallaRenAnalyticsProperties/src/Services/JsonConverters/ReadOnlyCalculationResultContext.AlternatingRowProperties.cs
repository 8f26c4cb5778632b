/*
 * Part of a System.Text.Json serializer context that supplies fast write paths and object metadata
 * for two analysis types, so they can be serialized without reflection-driven discovery. A
 * BalloonStyleVariable is written field by field, reading each member through the base type that
 * declares it and handing nested values to other type infos of the same context.
 * AlternatingRowProperties gets a lazily cached type info whose creation routine wires together a
 * constructor delegate, five property descriptors, one constructor-parameter descriptor and a
 * direct serialize handler. The property descriptors drive reading, while the handler writes the
 * same members straight to the Utf8JsonWriter.
 */
#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS8602

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Reflection;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext: JsonSerializerContext, IJsonTypeInfoResolver
    {

        /// <summary>
        /// Writes a BalloonStyleVariable as one JSON object with the properties in a fixed order,
        /// from TypeName through ChannelId, and that order is the order they appear in the output.
        /// </summary>
        private void BalloonStyleVariableSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable? value)
        {
            // A null reference becomes the JSON literal null rather than an empty object, and no
            // property names are written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Each member is read through a cast to the type that declares it. In C# this picks
            // that type's member even if a more derived type hides one with the same name.
            writer.WriteString(PropName_TypeName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).TypeName);

            writer.WritePropertyName(PropName_InstanceType);
            // Serializing through the context's VariableType type info leaves the shape of
            // InstanceType to that metadata rather than to runtime reflection. The same pattern is
            // used for Value and Restriction below.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).InstanceType, VariableType);

            writer.WritePropertyName(PropName_Value);
            // Value is declared on PrimitiveVariable<BalloonStyle>, so the object is cast to that
            // generic base. How the enum is spelled in JSON, as a number or a name, depends on the
            // BalloonStyle type info.
            global::System.Text.Json.JsonSerializer.Serialize<global::ZallaRen.Common.Enums.BalloonStyle>(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.BalloonStyle>)value).Value, BalloonStyle);

            writer.WriteString(PropName_Name, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Name);

            writer.WriteString(PropName_Description, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Description);

            writer.WriteString(PropName_DescriptionOrName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).DescriptionOrName);

            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Restriction, VariableRestriction);

            writer.WriteBoolean(PropName_SupportsRestrictions, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).SupportsRestrictions);

            writer.WriteString(PropName_Error, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Error);

            writer.WriteString(PropName_BaseName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).BaseName);

            // ChannelId comes from ChannelIdPropertiesBase, which is named here without a
            // namespace, unlike the analysis types above.
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);

            writer.WriteEndObject();
        }

        /// <summary>
        /// On first access this asks Options for the type info of AlternatingRowProperties and
        /// caches it in the backing field through ??=. Later reads return the cached instance
        /// without another lookup.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties> AlternatingRowProperties
            => _AlternatingRowProperties ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties));

        /// <summary>
        /// Builds the metadata for AlternatingRowProperties against the given options. The result's
        /// OriginatingResolver is always set to this context, whichever branch produced it.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties> Create_AlternatingRowProperties(JsonSerializerOptions options)
        {
            // If this call hands back a type info through its out parameter, that instance is used
            // as is and none of the object metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties>? jsonTypeInfo))
            {
                // With ObjectCreator null, deserialization can only create instances through the
                // int constructor. The value for args[0] is filled from the JSON member bound to
                // the "index" parameter before the settable properties are applied.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties((global::System.Int32)args[0]),
                    PropertyMetadataInitializer = _ => AlternatingRowPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = AlternatingRowPropertiesCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new global::System.Type[] { typeof(global::System.Int32) }, null),
                    SerializeHandler = AlternatingRowPropertiesSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties>(options, objectInfo);
                // A null NumberHandling sets no per-type override, so number handling falls back
                // to whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            // Marking this context as the originating resolver also covers a type info obtained
            // from the runtime-converter path, not only one built in the branch above.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds five property descriptors in a fixed order: the two colors, the two flags, then
        /// Index. The serialize handler writes the members in the same order.
        /// </summary>
        private static JsonPropertyInfo[] AlternatingRowPropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array size must match the number of descriptors filled in below. Adding a
            // property without raising it would throw an index-out-of-range exception.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];

            JsonPropertyInfoValues<global::System.Windows.Media.Color> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties)obj).BackgroundColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties)obj).BackgroundColor = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BackgroundColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties).GetProperty("BackgroundColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null)
            };
            // BackgroundColor has Converter null here, so its converter is resolved from options
            // for the Color type when the property info is created.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            JsonPropertyInfoValues<global::System.Windows.Media.Color> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties)obj).SeparatorColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties)obj).SeparatorColor = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SeparatorColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties).GetProperty("SeparatorColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            JsonPropertyInfoValues<bool> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties)obj).UseCustomBackgroundColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties)obj).UseCustomBackgroundColor = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UseCustomBackgroundColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties).GetProperty("UseCustomBackgroundColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            JsonPropertyInfoValues<bool> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties)obj).UseCustomSeparatorColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties)obj).UseCustomSeparatorColor = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UseCustomSeparatorColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties).GetProperty("UseCustomSeparatorColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // Index has no setter, so it is never assigned as a property when reading. Its value
            // arrives only through the constructor parameter. Its JSON name is "index", which
            // differs from the CLR name only in case.
            JsonPropertyInfoValues<global::System.Int32> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties)obj).Index,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Index",
                JsonPropertyName = "index",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties).GetProperty("Index", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Int32), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Once Index is in slot 4, every slot from 0 to 4 is filled, so the returned array has
            // no null entries.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            return properties;
        }

        /// <summary>
        /// Writes AlternatingRowProperties directly, without going through the property
        /// descriptors. A null instance is written as JSON null.
        /// </summary>
        private void AlternatingRowPropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.AlternatingRowProperties? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Each color is written as a property name followed by the context's Color handler,
            // which writes that color's value.
            writer.WritePropertyName(PropName_BackgroundColor);
            ColorSerializeHandler(writer, value.BackgroundColor);

            writer.WritePropertyName(PropName_SeparatorColor);
            ColorSerializeHandler(writer, value.SeparatorColor);

            writer.WriteBoolean(PropName_UseCustomBackgroundColor, value.UseCustomBackgroundColor);

            writer.WriteBoolean(PropName_UseCustomSeparatorColor, value.UseCustomSeparatorColor);

            // Index is written as a plain JSON number under PropName_index. This is the member
            // that the constructor parameter reads back when deserializing.
            writer.WriteNumber(PropName_index, value.Index);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the single constructor parameter used by the creator delegate above. Position
        /// 0 must match the args[0] index that the delegate reads.
        /// </summary>
        private static JsonParameterInfoValues[] AlternatingRowPropertiesCtorParamInit()
        {
            return
            [
                new()
            {
                // The parameter is named "index" and has no default value. The int it binds to is
                // not nullable, as IsNullable false records.
                Name = "index",
                ParameterType = typeof(global::System.Int32),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            ];
        }
    }
}
