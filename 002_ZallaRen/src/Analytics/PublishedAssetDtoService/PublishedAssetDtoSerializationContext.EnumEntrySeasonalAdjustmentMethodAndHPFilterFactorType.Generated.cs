/*
 * Supplies System.Text.Json source-generated metadata for the EnumEntry wrapper over the
 * SeasonalAdjustmentMethod and HPFilterFactorType enums, so they can be serialized without
 * reflection over members. Each Create_ method first lets a custom converter registered in the
 * options take over. Otherwise it builds object metadata from a parameterless constructor, a
 * property initializer that runs only when needed, and a fast-path serialize handler. The property
 * initializer and the serialize handler both describe the same five members in the same order:
 * Value, Description, HelpText, Enabled and the inherited ChannelId. The public
 * EnumEntryHPFilterFactorType property resolves its metadata through Options on first read and
 * then caches it in a backing field.
 */
#nullable disable

#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS8600 // Converting null literal or possible null value to non-nullable type
#pragma warning disable CS8601 // Possible null reference assignment
#pragma warning disable CS8602 // Dereference of a possibly null reference
#pragma warning disable CS8604 // Possible null reference argument
#pragma warning disable CS8618 // Non-nullable variable must contain a non-null value when exiting constructor
#pragma warning disable CS8620 // Argument cannot be used for parameter due to differences in the nullability of reference types
#pragma warning disable CS8631 // The type cannot be used as type parameter in the generic type or method
#pragma warning disable CS8632 // Annotation for nullable reference types should only be used in code within a '#nullable' annotations context
#pragma warning disable CS9113 // Parameter is unread

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    public partial class PublishedAssetDtoSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the metadata for EnumEntry&lt;SeasonalAdjustmentMethod&gt; when the options ask
        /// this context for that type. The options are passed down to the property initializer so
        /// every property descriptor is created against the same settings.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>> Create_EnumEntrySeasonalAdjustmentMethod(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options supply a custom converter for this type, the helper returns
            // metadata built around that converter and reports true. The generated object
            // description below is then skipped, so the converter fully controls the JSON shape.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>> jsonTypeInfo))
            {
                // Describes the type as a plain object: created through its parameterless
                // constructor, with no parameterized constructor and therefore no constructor
                // parameter metadata. Properties are assigned after construction during
                // deserialization.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>> objectInfo = new()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnumEntrySeasonalAdjustmentMethodPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = EnumEntrySeasonalAdjustmentMethodSerializeHandler
                };

                // The library combines the object description with the options here. The property
                // initializer is not called yet; it runs only when the property list is first
                // needed.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>(options, objectInfo);
                // Null means no type-level number handling was declared, so the number handling in
                // the options applies to this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both the converter path and the generated path, so the returned metadata
            // always records this context as the resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Produces the five property descriptors for EnumEntry&lt;SeasonalAdjustmentMethod&gt;.
        /// The array order is the order the properties are written by the metadata-based path. It
        /// matches the order used by the fast-path handler below, so both paths give the same
        /// member sequence.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] EnumEntrySeasonalAdjustmentMethodPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // CLR member names, used both as the JSON property names and for the reflection
            // lookups that supply attribute providers. Renaming a member on the model without
            // updating these constants would make the attribute lookups return null.
            const string ValuePropName = "Value";
            const string DescriptionPropName = "Description";
            const string HelpTextPropName = "HelpText";
            const string EnabledPropName = "Enabled";
            const string ChannelIdPropName = "ChannelId";

            // The size must equal the number of descriptors filled below. A sixth property would
            // need both a larger array and a new index.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

            // Value is typed as the enum itself. With Converter left null, the enum's converter is
            // taken from the options when this descriptor is created. For example, a string enum
            // converter registered there makes Value appear as a name rather than a number.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = ValuePropName,
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty(ValuePropName, global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Each CreatePropertyInfo call binds a descriptor to the options, so naming policy and
            // ignore settings from the options apply to the property.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Description is a string property with public getter and setter. IgnoreCondition null
            // means the default ignore setting in the options decides whether a null value is
            // written or skipped.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Description = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = DescriptionPropName,
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty(DescriptionPropName, global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // HelpText is set up the same way as Description. Only the name, the getter and the
            // setter differ.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).HelpText,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).HelpText = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = HelpTextPropName,
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty(HelpTextPropName, global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Enabled is a bool, so it can never be null. It is always present in the output
            // unless the options ignore default values, in which case false would be skipped.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Enabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = EnabledPropName,
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty(EnabledPropName, global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // ChannelId is declared on ChannelIdPropertiesBase, not on EnumEntry. DeclaringType,
            // the getter, the setter and the attribute lookup all use the base type, so the cast
            // works for any subclass instance.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = ChannelIdPropName,
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase).GetProperty(ChannelIdPropName, global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The last index is 4, which fills all five slots of the array before it is returned.
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            return properties;
        }

        /// <summary>
        /// Fast-path writer for EnumEntry&lt;SeasonalAdjustmentMethod&gt;. It writes straight to
        /// the Utf8JsonWriter instead of walking the property descriptors. Property names come from
        /// the context's PropName_ members, not from the descriptors, so both must name the same
        /// members for the two paths to agree.
        /// </summary>
        private void EnumEntrySeasonalAdjustmentMethodSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod> value)
        {
            // A null entry becomes the JSON literal null rather than an empty object, and nothing
            // else is written for it.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Members are written in the same order as the descriptor array: Value, Description,
            // HelpText, Enabled, ChannelId.
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            // Value is handed to the serializer with the context's SeasonalAdjustmentMethod
            // metadata, so the enum is formatted by its own converter and not written as a raw
            // integer here.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Value, SeasonalAdjustmentMethod);
            // WriteString with a null string writes a JSON null, so a null Description or HelpText
            // is written as null rather than dropped.
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_HelpText, value.HelpText);
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // The cast to the base type reads the inherited ChannelId. The result is the same as
            // the base-typed getter in the property descriptor.
            writer.WriteString(PropName_ChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)value).ChannelId);

            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read resolves the metadata through Options. This routes back into the
        /// context's resolver and ends up in Create_EnumEntryHPFilterFactorType. The result is then
        /// stored in the backing field, so later reads skip the lookup.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>> EnumEntryHPFilterFactorType => _EnumEntryHPFilterFactorType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>));

        /// <summary>
        /// Same construction as the SeasonalAdjustmentMethod variant, but for
        /// EnumEntry&lt;HPFilterFactorType&gt;. It wires in the HPFilterFactorType property
        /// initializer and serialize handler instead.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>> Create_EnumEntryHPFilterFactorType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A custom converter for this closed generic type in the options again replaces the
            // generated metadata.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>> jsonTypeInfo))
            {
                // A parameterless constructor is used here too, so deserialization creates the
                // entry first and then sets its properties one by one.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>> objectInfo = new()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnumEntryHPFilterFactorTypePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = EnumEntryHPFilterFactorTypeSerializeHandler
                };

                // As above, the property list is built later, when the library first needs it.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>>(options, objectInfo);
                // No type-level number handling is declared, so the options' number handling
                // governs this type as well.
                jsonTypeInfo.NumberHandling = null;
            }

            // Records this context as the producer of the metadata, on both the converter path and
            // the generated path.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#nullable restore
#pragma warning restore CS0162
#pragma warning restore CS0219
#pragma warning restore CS8600
#pragma warning restore CS8601
#pragma warning restore CS8602
#pragma warning restore CS8604
#pragma warning restore CS8618
#pragma warning restore CS8620
#pragma warning restore CS8631
#pragma warning restore CS8632
#pragma warning restore CS9113
