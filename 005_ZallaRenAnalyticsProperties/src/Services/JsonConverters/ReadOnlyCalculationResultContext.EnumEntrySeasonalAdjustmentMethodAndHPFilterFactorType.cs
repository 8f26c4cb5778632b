/*
 * Describes, for System.Text.Json, how EnumEntry<SeasonalAdjustmentMethod> and
 * EnumEntry<HPFilterFactorType> objects map to JSON. For the seasonal-adjustment entry it builds
 * metadata for five properties: Value, Description, HelpText, Enabled, and ChannelId, which is
 * inherited from ChannelIdPropertiesBase. It also has a direct writer that emits those same five
 * properties in the same order. For the HP-filter entry it exposes a lazily cached JsonTypeInfo
 * property. That property resolves through Options, which can reach
 * Create_EnumEntryHPFilterFactorType. That factory wires together
 * EnumEntryHPFilterFactorTypePropInit and EnumEntryHPFilterFactorTypeSerializeHandler. The
 * pre-encoded PropName_* names and the SeasonalAdjustmentMethod type info are shared by the
 * handlers of this context.
 */
#pragma warning disable CS0162 // Unreachable code detected

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    /// <summary>Provides generated JSON serialization metadata for the calculation result types.</summary>
    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds one JsonPropertyInfo per serializable property of
        /// EnumEntry&lt;SeasonalAdjustmentMethod&gt;, each bound to the given options. The
        /// serializer uses this array to read JSON and for metadata-driven writing, so its contents
        /// must stay in step with EnumEntrySeasonalAdjustmentMethodSerializeHandler below.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] EnumEntrySeasonalAdjustmentMethodPropInit(System.Text.Json.JsonSerializerOptions options)
        {
            // The length is fixed at five and every slot from 0 to 4 is filled below. Adding a
            // property means enlarging this array as well as adding an info block.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];
            // With Converter left null, the enum value is handled by whatever converter the
            // options resolve for SeasonalAdjustmentMethod. That resolution decides whether it
            // appears as a number or a name.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>
            {
                // Because JsonPropertyName is null, the JSON name comes from PropertyName, passed
                // through any naming policy on the options.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Value = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty("Value", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CreatePropertyInfo turns the plain values into live metadata tied to these options,
            // including converter lookup for the property type.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Description = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty("Description", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Description sits at index 1, matching the write order used by the serialize handler.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).HelpText,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).HelpText = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "HelpText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty("HelpText", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Enabled is a bool, so its getter and setter work on the value directly with no
            // conversion.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Enabled = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty("Enabled", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
            // ChannelId is declared on ChannelIdPropertiesBase rather than on EnumEntry. Its
            // DeclaringType, getter, setter and attribute lookup therefore all target the base
            // type.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);
            // The returned array order becomes the order in which properties are listed in the
            // metadata.
            return properties;
        }
        /// <summary>
        /// Writes an entry straight to the writer without walking the property metadata. It
        /// produces an object with Value, Description, HelpText, Enabled and ChannelId in that
        /// order.
        /// </summary>
        private void EnumEntrySeasonalAdjustmentMethodSerializeHandler(System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod> value)
        {
            // A null entry becomes the JSON literal null, not an empty object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The PropName_* names are pre-encoded, so property names are written without being
            // escaped again on each call.
            writer.WritePropertyName(PropName_Value);
            // Value goes through the SeasonalAdjustmentMethod type info, so the enum converter
            // configured in the options decides its form.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Value, SeasonalAdjustmentMethod);
            // Utf8JsonWriter.WriteString writes a null string as JSON null, so a missing
            // Description still yields the property.
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_HelpText, value.HelpText);
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // The cast to ChannelIdPropertiesBase is an upcast to reach the inherited ChannelId;
            // it cannot fail for a non-null entry.
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);

            // Anything added to the property metadata above must also be written here, or this
            // path silently omits it.
            writer.WriteEndObject();
        }

        /// <summary>The JsonTypeInfo for <c>global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry&lt;global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType&gt;</c>.</summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>> EnumEntryHPFilterFactorType
        {
            // The first read asks Options for the type info and stores it in
            // _EnumEntryHPFilterFactorType; later reads return the stored instance. The cast
            // assumes the resolver returns the generic JsonTypeInfo for exactly this type.
            get => _EnumEntryHPFilterFactorType ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>));
        }

        /// <summary>
        /// Builds the JsonTypeInfo for EnumEntry&lt;HPFilterFactorType&gt; under the given options.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>> Create_EnumEntryHPFilterFactorType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options supply a custom converter for this type, the helper returns type
            // info based on it. In that case the object metadata below is never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>>(options, out var jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>>
                {
                    // Deserialization starts from the parameterless constructor and then assigns
                    // properties through their setters. This is why
                    // ObjectWithParameterizedConstructorCreator is null.
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnumEntryHPFilterFactorTypePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = EnumEntryHPFilterFactorTypeSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>>(options, objectInfo);
                // Default NumberHandling leaves number reading and writing to whatever the options
                // specify.
                jsonTypeInfo.NumberHandling = default;
            }
            // Both the converter branch and the object-metadata branch mark this context as the
            // resolver that produced the result.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0162 // Unreachable code detected
