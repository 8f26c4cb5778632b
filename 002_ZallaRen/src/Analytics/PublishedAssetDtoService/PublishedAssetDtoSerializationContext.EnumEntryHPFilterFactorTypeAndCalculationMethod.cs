/*
 * Describes to System.Text.Json how to read and write EnumEntry<HPFilterFactorType> and
 * EnumEntry<CalculationMethod>, and exposes cached type metadata for these types and for
 * HPFilterFactorTypeRestriction. For each entry type there is a property table, used by the
 * general metadata-driven path, and a direct serialize handler that writes the same five
 * properties in the same order. Create_EnumEntryCalculationMethod ties the two together by
 * building object metadata whose property initializer calls the table method and whose
 * SerializeHandler is the direct writer. Public properties read their cached field first and
 * otherwise resolve through Options.GetTypeInfo, storing the result for later calls.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.AnalyticsProperties.PublishedAssets;
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property descriptors for EnumEntry&lt;HPFilterFactorType&gt; in a fixed
        /// order: Value, Description, HelpText, Enabled, ChannelId. The serialize handler below
        /// writes the same order, so a change here needs a matching change there. ChannelId is
        /// declared on ChannelIdPropertiesBase, so its descriptor names that base class as the
        /// declaring type and casts to it.
        /// </summary>
        private static JsonPropertyInfo[] EnumEntryHPFilterFactorTypePropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of blocks below that fill the array; adding a
            // property means growing it, or the next index assignment throws.
            var info = new JsonPropertyInfo[5];
            {
                // Value is typed as the enum itself, and Converter is null, so the converter for
                // HPFilterFactorType is looked up from the options when the descriptor is created.
                var propInfoValues = new JsonPropertyInfoValues<HPFilterFactorType>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EnumEntry<HPFilterFactorType>),
                    Converter = null,
                    Getter = static obj => ((EnumEntry<HPFilterFactorType>)obj).Value,
                    Setter = static (obj, value) => ((EnumEntry<HPFilterFactorType>)obj).Value = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Value",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EnumEntry<HPFilterFactorType>).GetProperty("Value", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(HPFilterFactorType), Array.Empty<System.Type>(), null),
                };
                // JsonPropertyName is null, so the JSON name comes from PropertyName "Value"
                // passed through any naming policy in the options.
                info[0] = JsonMetadataServices.CreatePropertyInfo<HPFilterFactorType>(options, propInfoValues);
            }
            {
                // The setter's null-forgiving operator only silences the nullable warning; a JSON
                // null is still stored as null in Description.
                var propInfoValues = new JsonPropertyInfoValues<string?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EnumEntry<HPFilterFactorType>),
                    Converter = null,
                    Getter = static obj => ((EnumEntry<HPFilterFactorType>)obj).Description,
                    Setter = static (obj, value) => ((EnumEntry<HPFilterFactorType>)obj).Description = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Description",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EnumEntry<HPFilterFactorType>).GetProperty("Description", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<System.Type>(), null),
                };
                info[1] = JsonMetadataServices.CreatePropertyInfo<string?>(options, propInfoValues);
            }
            {
                var propInfoValues = new JsonPropertyInfoValues<string?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EnumEntry<HPFilterFactorType>),
                    Converter = null,
                    Getter = static obj => ((EnumEntry<HPFilterFactorType>)obj).HelpText,
                    Setter = static (obj, value) => ((EnumEntry<HPFilterFactorType>)obj).HelpText = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HelpText",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EnumEntry<HPFilterFactorType>).GetProperty("HelpText", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<System.Type>(), null),
                };
                info[2] = JsonMetadataServices.CreatePropertyInfo<string?>(options, propInfoValues);
            }
            {
                // Enabled is a plain bool, so a JSON null cannot be stored here and is rejected
                // when reading.
                var propInfoValues = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EnumEntry<HPFilterFactorType>),
                    Converter = null,
                    Getter = static obj => ((EnumEntry<HPFilterFactorType>)obj).Enabled,
                    Setter = static (obj, value) => ((EnumEntry<HPFilterFactorType>)obj).Enabled = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Enabled",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EnumEntry<HPFilterFactorType>).GetProperty("Enabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(bool), Array.Empty<System.Type>(), null),
                };
                info[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfoValues);
            }
            {
                // Both the getter and the attribute lookup use ChannelIdPropertiesBase, the type
                // that declares ChannelId, rather than the generic entry type.
                var propInfoValues = new JsonPropertyInfoValues<string?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(ChannelIdPropertiesBase),
                    Converter = null,
                    Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
                    Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ChannelId",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<System.Type>(), null),
                };
                info[4] = JsonMetadataServices.CreatePropertyInfo<string?>(options, propInfoValues);
            }
            // The returned array becomes the property list for the whole object, including the
            // inherited ChannelId.
            return info;
        }

        /// <summary>
        /// Writes an EnumEntry&lt;HPFilterFactorType&gt; straight to the writer without walking the
        /// property table. Property names come from the precomputed PropName_ fields, and only
        /// Value is handed back to JsonSerializer, so only the enum's representation depends on its
        /// own type metadata.
        /// </summary>
        private void EnumEntryHPFilterFactorTypeSerializeHandler(Utf8JsonWriter writer, EnumEntry<HPFilterFactorType>? value)
        {
            // A null entry becomes a JSON null literal instead of an object, and nothing else is
            // written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            // Passing the enum's type info lets its converter decide whether the value appears as
            // a number or a name; the other properties are written as plain primitives.
            JsonSerializer.Serialize(writer, value.Value, HPFilterFactorType);
            // Utf8JsonWriter.WriteString writes a JSON null when Description is null, so the
            // property is always present.
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_HelpText, value.HelpText);
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // The cast reaches ChannelId through the base class that declares it, matching the
            // descriptor in the property table.
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);

            // Closes the object opened above; every non-null entry therefore yields exactly five
            // properties.
            writer.WriteEndObject();
        }

        /// <summary>
        /// On first access, resolves metadata for EnumEntry&lt;CalculationMethod&gt; through
        /// Options.GetTypeInfo and caches it in _EnumEntryCalculationMethod. The cast assumes the
        /// resolver returns the generic JsonTypeInfo for this exact type. Two threads reading it
        /// first at the same time may each run the lookup and store a result.
        /// </summary>
        public JsonTypeInfo<EnumEntry<CalculationMethod>> EnumEntryCalculationMethod
        {
            get
            {
                return _EnumEntryCalculationMethod ?? (_EnumEntryCalculationMethod = (JsonTypeInfo<EnumEntry<CalculationMethod>>)Options.GetTypeInfo(typeof(EnumEntry<CalculationMethod>)));
            }
        }

        /// <summary>
        /// Produces the metadata the resolver hands back for EnumEntry&lt;CalculationMethod&gt;. If
        /// the options carry a custom converter for this type,
        /// TryGetTypeInfoForRuntimeCustomConverter returns metadata built around that converter and
        /// the object description below is skipped entirely.
        /// </summary>
        private JsonTypeInfo<EnumEntry<CalculationMethod>> Create_EnumEntryCalculationMethod(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<EnumEntry<CalculationMethod>>(options, out JsonTypeInfo<EnumEntry<CalculationMethod>> jsonTypeInfo))
            {
                // The parameterless constructor creates instances when reading. The property table
                // is supplied as a callback, so EnumEntryCalculationMethodPropInit runs only when
                // the properties are first needed. SerializeHandler supplies the direct writer as
                // a faster path for writing.
                var objectInfoValues = new JsonObjectInfoValues<EnumEntry<CalculationMethod>>
                {
                    ObjectCreator = static () => new EnumEntry<CalculationMethod>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnumEntryCalculationMethodPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(EnumEntry<CalculationMethod>).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, Array.Empty<System.Type>(), null),
                    SerializeHandler = EnumEntryCalculationMethodSerializeHandler
                };

                // Combines the object description with the options to produce the final metadata.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfoValues);
                // NumberHandling null means no per-type setting, so number handling falls back to
                // whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so even converter-based metadata records this context as the
            // resolver it came from.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Same layout as the HPFilterFactorType table, with CalculationMethod as the Value type:
        /// Value, Description, HelpText, Enabled, then ChannelId from ChannelIdPropertiesBase.
        /// Order and count must stay in step with EnumEntryCalculationMethodSerializeHandler.
        /// </summary>
        private static JsonPropertyInfo[] EnumEntryCalculationMethodPropInit(JsonSerializerOptions options)
        {
            // Five slots for five blocks; a mismatch fails on the first index past the end.
            var info = new JsonPropertyInfo[5];
            {
                // Converter is null here too, so CalculationMethod's converter comes from the
                // options at creation time.
                var propInfoValues = new JsonPropertyInfoValues<CalculationMethod>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EnumEntry<CalculationMethod>),
                    Converter = null,
                    Getter = static obj => ((EnumEntry<CalculationMethod>)obj).Value,
                    Setter = static (obj, value) => ((EnumEntry<CalculationMethod>)obj).Value = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Value",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EnumEntry<CalculationMethod>).GetProperty("Value", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(CalculationMethod), Array.Empty<System.Type>(), null),
                };
                info[0] = JsonMetadataServices.CreatePropertyInfo<CalculationMethod>(options, propInfoValues);
            }
            {
                var propInfoValues = new JsonPropertyInfoValues<string?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EnumEntry<CalculationMethod>),
                    Converter = null,
                    Getter = static obj => ((EnumEntry<CalculationMethod>)obj).Description,
                    Setter = static (obj, value) => ((EnumEntry<CalculationMethod>)obj).Description = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Description",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EnumEntry<CalculationMethod>).GetProperty("Description", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<System.Type>(), null),
                };
                info[1] = JsonMetadataServices.CreatePropertyInfo<string?>(options, propInfoValues);
            }
            {
                var propInfoValues = new JsonPropertyInfoValues<string?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EnumEntry<CalculationMethod>),
                    Converter = null,
                    Getter = static obj => ((EnumEntry<CalculationMethod>)obj).HelpText,
                    Setter = static (obj, value) => ((EnumEntry<CalculationMethod>)obj).HelpText = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HelpText",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EnumEntry<CalculationMethod>).GetProperty("HelpText", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<System.Type>(), null),
                };
                info[2] = JsonMetadataServices.CreatePropertyInfo<string?>(options, propInfoValues);
            }
            {
                var propInfoValues = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(EnumEntry<CalculationMethod>),
                    Converter = null,
                    Getter = static obj => ((EnumEntry<CalculationMethod>)obj).Enabled,
                    Setter = static (obj, value) => ((EnumEntry<CalculationMethod>)obj).Enabled = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Enabled",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(EnumEntry<CalculationMethod>).GetProperty("Enabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(bool), Array.Empty<System.Type>(), null),
                };
                info[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfoValues);
            }
            {
                // ChannelId is described against its declaring base class, as in the other table.
                var propInfoValues = new JsonPropertyInfoValues<string?>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(ChannelIdPropertiesBase),
                    Converter = null,
                    Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
                    Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ChannelId",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<System.Type>(), null),
                };
                info[4] = JsonMetadataServices.CreatePropertyInfo<string?>(options, propInfoValues);
            }
            // Returned through the PropertyMetadataInitializer set in
            // Create_EnumEntryCalculationMethod.
            return info;
        }

        /// <summary>
        /// Direct writer registered as SerializeHandler in Create_EnumEntryCalculationMethod. It
        /// writes the five properties in table order and passes only Value through JsonSerializer
        /// with the CalculationMethod type info.
        /// </summary>
        private void EnumEntryCalculationMethodSerializeHandler(Utf8JsonWriter writer, EnumEntry<CalculationMethod>? value)
        {
            // A null entry is written as the JSON null literal and the method returns before
            // opening an object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            // The enum's own type info governs how the value is written, so a converter set for
            // CalculationMethod is honored here.
            JsonSerializer.Serialize(writer, value.Value, CalculationMethod);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_HelpText, value.HelpText);
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // ChannelId is read through ChannelIdPropertiesBase, matching the base-class
            // descriptor in the table.
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Caches metadata for HPFilterFactorTypeRestriction in _HPFilterFactorTypeRestriction on
        /// first access, resolving it through Options.GetTypeInfo and casting to the generic form.
        /// </summary>
        public JsonTypeInfo<HPFilterFactorTypeRestriction> HPFilterFactorTypeRestriction
        {
            get
            {
                return _HPFilterFactorTypeRestriction ?? (_HPFilterFactorTypeRestriction = (JsonTypeInfo<HPFilterFactorTypeRestriction>)Options.GetTypeInfo(typeof(HPFilterFactorTypeRestriction)));
            }
        }
    }
}
