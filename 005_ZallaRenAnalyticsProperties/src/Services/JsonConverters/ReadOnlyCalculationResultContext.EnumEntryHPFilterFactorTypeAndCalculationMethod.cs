/*
 * Supplies System.Text.Json serialization metadata for EnumEntry<HPFilterFactorType> and
 * EnumEntry<CalculationMethod> within the ReadOnlyCalculationResultContext serializer context. For
 * the HP filter entry, it builds five property descriptors (Value, Description, HelpText, Enabled
 * and the inherited ChannelId). It also provides a direct writer that emits those same five
 * properties, in the same order, to a Utf8JsonWriter. For the calculation-method entry, it exposes
 * a type info that is resolved through Options and then cached. It also provides a factory that
 * builds object metadata only when TryGetTypeInfoForRuntimeCustomConverter returns false, and that
 * factory marks every type info it returns as coming from this context.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Variables;
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// Descriptors are built in a fixed order: Value, Description, HelpText, Enabled, then
        /// ChannelId, at indices 0 to 4. This matches the order in which
        /// EnumEntryHPFilterFactorTypeSerializeHandler writes them. Getters and setters are casting
        /// lambdas, so reading and writing a property needs no reflection. Reflection is used only
        /// inside AttributeProviderFactory, which looks up the PropertyInfo so attributes can be
        /// read.
        /// </summary>
        private static JsonPropertyInfo[] EnumEntryHPFilterFactorTypePropInit(JsonSerializerOptions options)
        {
            // The length 5 must equal the number of descriptors assigned below. Adding a sixth
            // descriptor without enlarging the array would throw IndexOutOfRangeException at
            // properties[5].
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];

            // Converter is null, so the enum value is handled by whatever converter the options
            // supply for HPFilterFactorType. With the default options, that means its underlying
            // number.
            JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType> valueInfo = new JsonPropertyInfoValues<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>),
                Converter = null,
                Getter = obj => ((ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>)obj).Value,
                Setter = (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>).GetProperty("Value", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType), Array.Empty<Type>(), null)
            };
            // Each descriptor is turned into a JsonPropertyInfo bound to the same options instance
            // that was passed into this initializer.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, valueInfo);

            // JsonPropertyName is null, so the JSON name follows PropertyName after any naming
            // policy in the options is applied.
            JsonPropertyInfoValues<string> descriptionInfo = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>),
                Converter = null,
                Getter = obj => ((ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>)obj).Description,
                Setter = (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>)obj).Description = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>).GetProperty("Description", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, descriptionInfo);

            JsonPropertyInfoValues<string> helpTextInfo = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>),
                Converter = null,
                Getter = obj => ((ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>)obj).HelpText,
                Setter = (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>)obj).HelpText = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HelpText",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>).GetProperty("HelpText", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, helpTextInfo);

            // Enabled is a bool, so NumberHandling null has no effect here; true and false are
            // written as JSON literals.
            JsonPropertyInfoValues<bool> enabledInfo = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>),
                Converter = null,
                Getter = obj => ((ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>)obj).Enabled,
                Setter = (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>)obj).Enabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>).GetProperty("Enabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, enabledInfo);

            // ChannelId is declared on ChannelIdPropertiesBase rather than on EnumEntry. For that
            // reason, DeclaringType, the casts and the reflection lookup all target the base, and
            // the entry object must be a ChannelIdPropertiesBase at runtime for the getter and
            // setter casts to succeed.
            JsonPropertyInfoValues<string> channelIdInfo = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ChannelIdPropertiesBase),
                Converter = null,
                Getter = obj => ((ChannelIdPropertiesBase)obj).ChannelId,
                Setter = (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, channelIdInfo);

            // The caller receives the array in index order, and that order is the order used for
            // metadata-driven serialization.
            return properties;
        }

        /// <summary>
        /// Writes the entry without the per-property metadata path. A null entry becomes the JSON
        /// literal null. Otherwise the output has the shape
        /// {"Value":&lt;enum&gt;,"Description":"…","HelpText":"…","Enabled":true,"ChannelId":"…"}.
        /// The names come from the PropName_ fields, so a naming policy in the options does not
        /// reach this path. The handler also ignores IgnoreCondition, so every property is written.
        /// </summary>
        private void EnumEntryHPFilterFactorTypeSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Every property write below must sit between WriteStartObject and WriteEndObject, or
            // the writer throws InvalidOperationException for an invalid JSON state.
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            // The property name is written first because Serialize emits only a value. The enum is
            // delegated to the HPFilterFactorType type info, so any converter attached there
            // decides whether it becomes a number or a string.
            System.Text.Json.JsonSerializer.Serialize(writer, value.Value, HPFilterFactorType);
            // When Description is null, WriteString emits "Description":null instead of skipping
            // the property.
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_HelpText, value.HelpText);
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // This cast mirrors the ChannelId descriptor, reading the inherited property through
            // the base type.
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source-generated metadata for <see cref="ZallaRen.AnalyticsProperties.Analyses.EnumEntry{ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod}"/>.
        /// </summary>
        public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>> EnumEntryCalculationMethod
        {
            // The first read resolves the type info through Options.GetTypeInfo and stores it in
            // _EnumEntryCalculationMethod, and later reads return the stored instance. The check
            // and the assignment are not locked, so two threads reading it for the first time may
            // each resolve it, and the last assignment stays.
            get => _EnumEntryCalculationMethod ?? (_EnumEntryCalculationMethod = (JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)));
        }

        private JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>> Create_EnumEntryCalculationMethod(JsonSerializerOptions options)
        {
            // When the helper returns true, it has already produced jsonTypeInfo, and the object
            // metadata block is skipped entirely.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>> jsonTypeInfo))
            {
                JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>> objectInfo = new JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>>()
                {
                    ObjectCreator = () => new ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnumEntryCalculationMethodPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                    SerializeHandler = EnumEntryCalculationMethodSerializeHandler
                };

                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>>(options, objectInfo);
                // NumberHandling null means the type has no override of its own and the
                // options-level number handling applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // This line runs on both branches, so the type info from the custom-converter helper
            // is also marked as resolved by this context.
            jsonTypeInfo.OriginatingResolver = (IJsonTypeInfoResolver)this;
            return jsonTypeInfo;
        }
    }
}
