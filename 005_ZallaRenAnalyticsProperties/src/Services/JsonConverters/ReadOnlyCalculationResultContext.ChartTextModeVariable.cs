/*
 * Tells System.Text.Json how to read and write each serializable property of a
 * ChartTextModeVariable, using direct getter and setter delegates instead of discovering members
 * by reflection. ChartTextModeVariablePropInit builds one descriptor per property. Each starts as
 * a JsonPropertyInfoValues record holding a typed getter, an optional setter, the member name and
 * a lazy attribute lookup, and becomes a JsonPropertyInfo bound to the caller's options. The
 * entries go from the most specific declaring type, ChartTextModeVariable, through
 * PrimitiveVariable<ChartTextMode> and DocumentVariable, to ChannelIdPropertiesBase.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns the property list for ChartTextModeVariable, built against the supplied options.
        /// The options decide things such as the naming policy and converter lookup for each entry,
        /// because every descriptor leaves JsonPropertyName and Converter null. Every getter and
        /// setter casts the incoming object, so each instance passed in must convert to
        /// DocumentVariable, PrimitiveVariable&lt;ChartTextMode&gt; and ChannelIdPropertiesBase, or
        /// the cast throws InvalidCastException.
        /// </summary>
        private static JsonPropertyInfo[] ChartTextModeVariablePropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of descriptors filled below, indices 0 to 12.
            // Adding or removing a property means changing this size and renumbering the slots, or
            // an index will be out of range or left null.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[13];

            // TypeName as declared on ChartTextModeVariable. The getter reads it through a
            // DocumentVariable cast, but the property is marked virtual, so the call still reaches
            // the most derived implementation.
            JsonPropertyInfoValues<string> info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(ChartTextModeVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ChartTextModeVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // CreatePropertyInfo ties the descriptor to these options. The serializer writes the
            // member under "TypeName", passed through any naming policy in the options, because
            // JsonPropertyName is null.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Marks the TypeName getter as non-nullable. The serializer uses this flag when it
            // checks nullable annotations.
            properties[0].IsGetNullable = false;

            // InstanceType as declared on ChartTextModeVariable. It has no setter, so it is
            // written on serialization but never assigned from incoming JSON.
            JsonPropertyInfoValues<VariableType> info1 = new JsonPropertyInfoValues<VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(ChartTextModeVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ChartTextModeVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(VariableType), global::System.Array.Empty<global::System.Type>(), null)
            };
            // No nullability flags are set here, unlike the string entries.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Value comes from PrimitiveVariable<ChartTextMode> and is the only member declared on
            // that type. It is also the first entry with a setter, so deserialization can assign
            // the ChartTextMode read from JSON.
            JsonPropertyInfoValues<ChartTextMode> info2 = new JsonPropertyInfoValues<ChartTextMode>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(PrimitiveVariable<ChartTextMode>),
                Converter = null,
                Getter = static obj => ((PrimitiveVariable<ChartTextMode>)obj).Value,
                Setter = static (obj, value) => ((PrimitiveVariable<ChartTextMode>)obj).Value = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(PrimitiveVariable<ChartTextMode>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ChartTextMode), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Value uses the converter the options resolve for ChartTextMode, because Converter is
            // null. How the value is written therefore depends on the options rather than on this
            // descriptor.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Name on DocumentVariable is both readable and writable, so it round-trips through
            // JSON.
            JsonPropertyInfoValues<string> info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Name,
                Setter = static (obj, value) => ((DocumentVariable)obj).Name = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Once bound, index 3 holds Name.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // Name is non-nullable in both directions. The getter flag covers writing and the
            // setter flag covers reading a JSON null into it.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // Description follows the same pattern as Name: a read-write string declared on
            // DocumentVariable.
            JsonPropertyInfoValues<string> info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Description,
                Setter = static (obj, value) => ((DocumentVariable)obj).Description = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Description gets both nullability flags below, just as Name does.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // DescriptionOrName has no setter, so its value is emitted when serializing and
            // ignored when reading.
            JsonPropertyInfoValues<string> info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).DescriptionOrName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DescriptionOrName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Only the getter of DescriptionOrName is flagged, because there is no setter to flag.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            properties[5].IsGetNullable = false;

            // Restriction is a read-write VariableRestriction on DocumentVariable. Its own JSON
            // shape is handled by whatever metadata or converter the options supply for that type.
            JsonPropertyInfoValues<VariableRestriction> info6 = new JsonPropertyInfoValues<VariableRestriction>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Restriction,
                Setter = static (obj, value) => ((DocumentVariable)obj).Restriction = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Restriction",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(VariableRestriction), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Restriction is a reference-typed member, which is why it gets both nullability
            // flags, just as the read-write strings do.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            properties[6].IsGetNullable = false;
            properties[6].IsSetNullable = false;

            // SupportsRestrictions is a read-only bool, so the serializer writes it but does not
            // read it back.
            JsonPropertyInfoValues<bool> info7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).SupportsRestrictions,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SupportsRestrictions",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            };
            // A bool cannot be null, so no nullability flags follow.
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // Error is a read-only string on DocumentVariable and is written out without being
            // restored on deserialization.
            JsonPropertyInfoValues<string> info8 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Error,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Error",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Only the getter of Error is flagged, because it has no setter.
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);
            properties[8].IsGetNullable = false;

            // A second TypeName entry, this time with DocumentVariable as the declaring type. It
            // uses the same getter cast as index 0, and both are marked virtual.
            JsonPropertyInfoValues<string> info9 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Index 9 repeats the CLR name used at index 0 and differs only in its declaring type.
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);
            properties[9].IsGetNullable = false;

            // BaseName is virtual and read-only on DocumentVariable. Like TypeName, it is read
            // through the DocumentVariable cast, so the override on the runtime type supplies the
            // value.
            JsonPropertyInfoValues<string> info10 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // BaseName gets only the getter flag, because it has no setter.
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);
            properties[10].IsGetNullable = false;

            // A second InstanceType entry, declared on DocumentVariable. It pairs with index 1 in
            // the same way that index 9 pairs with index 0.
            JsonPropertyInfoValues<VariableType> info11 = new JsonPropertyInfoValues<VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(VariableType), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Like index 1, this entry gets no nullability flags.
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            // ChannelId comes from ChannelIdPropertiesBase, the most general type on the list, and
            // is read-write.
            JsonPropertyInfoValues<string> info12 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Unlike the other read-write strings, ChannelId gets no IsGetNullable or
            // IsSetNullable assignment after binding.
            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);

            // The array's order follows the order of the descriptors above. The reflection lookups
            // inside each AttributeProviderFactory are lambdas and do not run here.
            return properties;
        }
    }
}
