/*
 * Supplies System.Text.Json metadata and a direct writer for EnumEntry<RateOfChangeMode>, plus the
 * lazily built type info for EnumEntry<SeasonalAdjustmentMethod>, as part of the
 * ReadOnlyCalculationResultContext serializer context. EnumEntryRateOfChangeModePropInit describes
 * five properties: the four on EnumEntry plus ChannelId from ChannelIdPropertiesBase. Each is read
 * and written through typed getter and setter delegates, and reflection appears only in the
 * attribute-provider factories. EnumEntryRateOfChangeModeSerializeHandler writes the same five
 * values in the same order straight to a Utf8JsonWriter, using the shared PropName_ fields and the
 * RateOfChangeMode type info. The EnumEntrySeasonalAdjustmentMethod property caches what Options
 * resolves, and Create_EnumEntrySeasonalAdjustmentMethod builds that info, preferring a runtime
 * converter from the options.
 */
#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable IL2026, IL3050

#nullable disable annotations

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
    using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;

    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property list for EnumEntry&lt;RateOfChangeMode&gt;; reading JSON always goes
        /// through this metadata, since the serialize handler below only writes.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] EnumEntryRateOfChangeModePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Sized for exactly five entries; a property added to EnumEntry or its base needs a
            // larger array and its own infoN block, or this context neither reads nor writes it.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

            // Value is typed as the enum itself and Converter is null, so its JSON form comes from
            // whatever converter the options give RateOfChangeMode.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>
            {
                // Getter and Setter cast the boxed object to EnumEntry<RateOfChangeMode> and read
                // or assign Value directly; value! only quiets nullability analysis and adds no
                // runtime check. With JsonPropertyName null, the JSON name is PropertyName passed
                // through the options' naming policy, and a null IgnoreCondition leaves ignoring
                // to the options' defaults.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).Value = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CreatePropertyInfo turns the value bag into a JsonPropertyInfo bound to these
            // options, where naming policy and converter lookup take effect.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Description is a plain string; on reading, a JSON null is assigned as null despite
            // the value! in the setter.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).Description = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // HelpText follows the same pattern as Description, with its own getter, setter and
            // reflection lookup.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                // AttributeProviderFactory finds the property by name, exact return type and an
                // empty index-parameter list, so an indexer is never picked; it runs only when
                // attributes are requested.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).HelpText,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).HelpText = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HelpText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>).GetProperty("HelpText", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Enabled is a bool, so a JSON null for it fails deserialization, and a missing member
            // leaves whatever the constructor set.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).Enabled = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // ChannelId is declared on ChannelIdPropertiesBase, so DeclaringType, the casts and
            // the reflection lookup all name the base class rather than EnumEntry.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // ChannelId sits at index 4, after the entry's own four properties.
            return properties;
        }

        /// <summary>
        /// Writer used in place of the metadata when serializing; it must list the same members as
        /// EnumEntryRateOfChangeModePropInit, or the two paths produce different JSON.
        /// </summary>
        private void EnumEntryRateOfChangeModeSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>? value)
        {
            // A null entry becomes the JSON literal null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                // Returning here keeps a null entry from reaching the member reads below.
                return;
            }

            writer.WriteStartObject();
            // Keys come from the shared PropName_ fields, not from the metadata above, so a
            // renamed property must be changed in both places to keep writing and reading in
            // agreement.
            writer.WritePropertyName(PropName_Value);
            // The enum value goes through JsonSerializer with the RateOfChangeMode type info, so
            // whatever converter that info carries decides whether it is written as a number or a
            // string.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Value, RateOfChangeMode);
            // WriteString writes a JSON null when Description is null, so the key is present
            // either way; the same holds for HelpText and ChannelId.
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_HelpText, value.HelpText);
            // Enabled is written as the literal true or false.
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // The cast reads the ChannelId member of ChannelIdPropertiesBase, so a same-named
            // member declared on the derived type would not be used.
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first access asks Options for the type info and stores it in
        /// _EnumEntrySeasonalAdjustmentMethod; later accesses return the stored instance. The cast
        /// expects Options to resolve a JsonTypeInfo of exactly this generic type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>> EnumEntrySeasonalAdjustmentMethod => _EnumEntrySeasonalAdjustmentMethod ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>));
        /// <summary>
        /// Produces the type info for EnumEntry&lt;SeasonalAdjustmentMethod&gt;, built the same way
        /// as the rate-of-change entry but with its own property initializer and serialize handler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>> Create_EnumEntrySeasonalAdjustmentMethod(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options carry a converter for this type, the helper returns a type info built
            // around it, and the object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>
                {
                    // With only the parameterless creator set, deserialization constructs the
                    // object first and then assigns properties. PropertyMetadataInitializer is a
                    // lambda, so EnumEntrySeasonalAdjustmentMethodPropInit runs only when
                    // properties are first needed; it ignores its argument and uses the captured
                    // options.
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnumEntrySeasonalAdjustmentMethodPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = EnumEntrySeasonalAdjustmentMethodSerializeHandler,
                };

                // CreateObjectInfo ties the object metadata, creator and handler to these options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Null leaves number handling to the options instead of overriding it for this
                // type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Runs on both branches, so the info is marked as coming from this context even when a
            // runtime converter was chosen.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
