/*
 * Supplies System.Text.Json metadata from this serializer context for three types:
 * EnumEntry<CalculationMethod>, FontUnit and FrequencyVariable. For EnumEntry<CalculationMethod>,
 * EnumEntryCalculationMethodPropInit describes five properties with typed getters and setters.
 * EnumEntryCalculationMethodSerializeHandler writes the same five properties straight to a
 * Utf8JsonWriter, using the shared PropName_* names. FontUnit and FrequencyVariable each pair a
 * public property with a Create_ method. The property caches the type info in a backing field the
 * first time it is read, by calling Options.GetTypeInfo, and the Create_ method builds that info
 * for a given options instance.
 */
#pragma warning disable CS0219, CS0164, CS0162

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        /// <summary>
        /// Builds one JsonPropertyInfo per serialized member of EnumEntry&lt;CalculationMethod&gt;,
        /// all bound to the given options. Four members belong to EnumEntry itself, and ChannelId
        /// is read through a ChannelIdPropertiesBase cast.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] EnumEntryCalculationMethodPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The size must equal the number of infoN blocks below. Adding or removing a property
            // means changing this count and the indexes used when storing into properties.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];
            // Converter is null, so the converter for CalculationMethod is taken from the options
            // when the property info is created, not fixed here.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>
            {
                // These flags and the AttributeProviderFactory below describe the member to the
                // serializer. The factory finds the property again by the string "Value" and its
                // type, so renaming the property or changing its type requires updating both.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)obj).Value = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Value",
                JsonPropertyName = default,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Index 0 fixes this property's position in the returned array, which is also the
            // order in which the metadata lists the properties.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Description is a string, so a null value is allowed. The value! in the setter only
            // silences the nullable warning and does not check anything at run time.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)obj).Description = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Description",
                JsonPropertyName = default,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            // HelpText follows the same pattern as Description: a string property with plain
            // getter and setter delegates and no custom converter.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)obj).HelpText,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)obj).HelpText = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "HelpText",
                JsonPropertyName = default,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>).GetProperty("HelpText", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Enabled is a bool, so it round-trips as a JSON true or false and can never be null.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>)obj).Enabled = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Enabled",
                JsonPropertyName = default,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
            // ChannelId takes ChannelIdPropertiesBase as its DeclaringType, and its getter and
            // setter cast the object to that type, not to EnumEntry<CalculationMethod>.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ChannelId",
                JsonPropertyName = default,
                AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);
            // Returns the array in the order Value, Description, HelpText, Enabled, ChannelId.
            return properties;
        }

        /// <summary>
        /// Writes an EnumEntry&lt;CalculationMethod&gt; directly to the writer without going
        /// through the property metadata. It emits the same five properties in the same order as
        /// EnumEntryCalculationMethodPropInit, so changing one means changing the other to keep
        /// them matching.
        /// </summary>
        private void EnumEntryCalculationMethodSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>? value)
        {
            // A null entry becomes the JSON literal null, and no object braces are written.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Value is written through the overload of JsonSerializer.Serialize that takes the
            // context's CalculationMethod type info. The enum's JSON form therefore follows that
            // metadata rather than being written here as a raw number.
            writer.WritePropertyName(PropName_Value);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Value, CalculationMethod);
            // Utf8JsonWriter.WriteString writes JSON null when the string is null, so a missing
            // Description or HelpText still produces its property name.
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_HelpText, value.HelpText);
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // The same cast as in the ChannelId property info is used here, so the written value
            // matches what the metadata getter would return.
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The associated <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo"/> instance for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.FontUnit"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit> FontUnit
        {
            // The first read calls Options.GetTypeInfo and stores the result in _FontUnit. Every
            // later read returns that stored instance, until the field is reset.
            get => _FontUnit ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontUnit));
        }

        /// <summary>
        /// Builds the type info for the FontUnit enum for one options instance. It is a value info,
        /// not an object info, so FontUnit has no property list.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit> Create_FontUnit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options carry a custom converter for FontUnit, the type info built around
            // that converter is used, and the default enum handling below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit> jsonTypeInfo))
            {
                // Otherwise FontUnit is handled by the default enum converter obtained for these
                // options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(options));
            }
            // Records this context as the resolver that produced the info. This holds for both
            // branches above.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// The associated <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo"/> instance for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable> FrequencyVariable
        {
            // Uses the same lazy caching as FontUnit, with _FrequencyVariable as the backing
            // field.
            get => _FrequencyVariable ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable));
        }

        /// <summary>
        /// Builds object metadata for FrequencyVariable, unless a runtime custom converter for it
        /// is found in the options.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable> Create_FrequencyVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable>
                {
                    // Deserialization creates instances with the parameterless constructor and
                    // then fills them through property setters. No parameterized-constructor path
                    // is supplied, because both related entries are null.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => FrequencyVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = FrequencyVariableSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable>(options, objectInfo);
                // Null means this type sets no number handling of its own, so any NumberHandling
                // setting on the options applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set after either branch, including when a custom converter supplied the info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
