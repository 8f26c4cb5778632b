#pragma warning disable CS0162, CS8765, CA1861

#nullable disable annotations // Nullability info is contained in the target type as well.
#nullable disable warnings // Disable warnings at the generated source level.
#pragma warning disable CS9270 // Compiler may report warnings from [UnconditionalSuppressMessage] attribute (https://github.com/dotnet/roslyn/issues/76632)
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
            /// <summary>
            /// Returns the property metadata for PointInTimeVariable under the given options, and
            /// passes options into every CreatePropertyInfo call so each property takes its
            /// converter and naming from them. Array order matters. When a later entry has the same
            /// JSON name and the same member name as an earlier one, System.Text.Json keeps the
            /// earlier one and treats the later one as hidden. As a result, indices 0–2 (declared
            /// on PointInTimeVariable) win over indices 12–14 (declared on DocumentVariable).
            /// </summary>
            private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] PointInTimeVariablePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The size must match the entries filled below, and every slot from 0 through 15 is
            // assigned. Adding or removing a property means changing this count and the indices
            // together. Otherwise a slot is left null or an assignment throws
            // IndexOutOfRangeException.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[16];

            // TypeName as seen from PointInTimeVariable. The getter casts to DocumentVariable, but
            // because the property is flagged virtual, the call runs the override of the object's
            // runtime type, so the written value comes from the concrete instance.
            var info0Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // Setter is null, so the property is read-only. Its value is written to JSON, but
                // a TypeName in incoming JSON is not assigned back.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Converter and NumberHandling are null, so CreatePropertyInfo takes the string
            // converter and number rules from options.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0Value);
            // IsGetNullable false marks the getter result as non-nullable. This matters only when
            // JsonSerializerOptions.RespectNullableAnnotations is on; in that case writing a null
            // TypeName throws instead of emitting null.
            properties[0].IsGetNullable = false;

            // BaseName follows the same read-only, virtual pattern as TypeName: it is read through
            // a DocumentVariable cast and has no setter.
            var info1Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // AttributeProviderFactory, at the end of each record, is a static lambda. It
                // finds the PropertyInfo by name, return type and an empty index-parameter list
                // among public and non-public instance members, so this reflection runs only when
                // attributes on the property are requested.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Built the same way as index 0, with the string type and the shared options.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1Value);
            // Only the get side is flagged, because there is no setter to check on read.
            properties[1].IsGetNullable = false;

            // InstanceType holds a VariableType and is read-only and virtual, like the two entries
            // before it.
            var info2Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // No nullability flags follow. The VariableType entries at 2 and 14 get none, and
            // neither do the int and bool entries.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info2Value);

            // IntValue has JsonIgnoreCondition.Always and no getter or setter, so it is never
            // written or read. The entry still names the property so the contract records it as
            // ignored.
            var info3Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                // IsVirtual is false for this entry and the remaining ones, except the three
                // DocumentVariable entries at 12–14.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IntValue",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable).GetProperty("IntValue", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The entry is created with the int type and options, but because the property is
            // always ignored, no accessor is ever invoked.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info3Value);

            // ResolvedValue, of type PointInTime, is excluded the same way as IntValue: ignore
            // condition Always, and no accessors.
            var info4Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.PointInTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ResolvedValue",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable).GetProperty("ResolvedValue", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Entities.PointInTime), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Both nullability flags are set even though the property is ignored. With Always,
            // they never come into play on read or write.
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.PointInTime>(options, info4Value);
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // Value is declared on the closed generic PrimitiveVariable<PointInTime>. It is the
            // first read-write entry in the array: the getter and setter cast obj to that type and
            // read or assign Value directly.
            var info5Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.PointInTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Entities.PointInTime>),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Entities.PointInTime>)obj).Value,
                Setter = (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Entities.PointInTime>)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Entities.PointInTime>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Entities.PointInTime), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Unlike ResolvedValue at index 4, which has the same PointInTime type, no nullability
            // flags are set here.
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.PointInTime>(options, info5Value);

            // Name on DocumentVariable is read-write. JsonPropertyName is null, so the JSON name
            // is PropertyName passed through the options' naming policy.
            var info6Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name,
                Setter = (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Both flags are false. With RespectNullableAnnotations on, a null Name fails when
            // writing, and a JSON null for Name fails when reading.
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info6Value);
            // This flag covers the getter, that is, serialization.
            properties[6].IsGetNullable = false;
            // This flag covers the setter, that is, deserialization.
            properties[6].IsSetNullable = false;

            // Description is read-write through a DocumentVariable cast and follows the same
            // nullability rules as Name.
            var info7Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description,
                Setter = (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Built with the string type and the shared options.
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info7Value);
            // With RespectNullableAnnotations on, a null Description is rejected on write.
            properties[7].IsGetNullable = false;
            // With RespectNullableAnnotations on, a JSON null for Description is rejected on read.
            properties[7].IsSetNullable = false;

            // DescriptionOrName has only a getter, so it appears in output, but its value in input
            // JSON is not assigned.
            var info8Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).DescriptionOrName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DescriptionOrName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Built with the string type and the shared options.
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info8Value);
            // Only the getter is flagged, because the property has no setter.
            properties[8].IsGetNullable = false;

            // Restriction holds a VariableRestriction and is read-write. Both nullability flags
            // are set below.
            var info9Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction,
                Setter = (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Restriction",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Converter is null, so options decide how VariableRestriction is converted.
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info9Value);
            // Non-nullable on the write side.
            properties[9].IsGetNullable = false;
            // Non-nullable on the read side.
            properties[9].IsSetNullable = false;

            // SupportsRestrictions is a read-only bool, so it is written on output and skipped on
            // input.
            var info10Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).SupportsRestrictions,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SupportsRestrictions",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // A bool cannot be null, so no nullability flags are applied.
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info10Value);

            // Error is a read-only string on DocumentVariable, so it is emitted when writing and
            // not assigned when reading.
            var info11Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Error,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Error",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Built with the string type and the shared options.
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info11Value);
            // Only the getter is flagged, because Error has no setter.
            properties[11].IsGetNullable = false;

            // Second TypeName entry, declared on DocumentVariable. It shares both its JSON name
            // and member name with index 0, so it is treated as hidden by that earlier entry
            // instead of raising a name-conflict error.
            var info12Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The entry still goes into the array; it is dropped only when the contract is
            // assembled.
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info12Value);
            // Same getter flag as index 0.
            properties[12].IsGetNullable = false;

            // Second BaseName entry. It has the same names as index 1, so that earlier entry hides
            // it.
            var info13Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Built with the string type and the shared options.
            properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info13Value);
            // Same getter flag as index 1.
            properties[13].IsGetNullable = false;

            // Second InstanceType entry. It has the same names as index 2, so that earlier entry
            // hides it.
            var info14Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Like index 2, this VariableType entry gets no nullability flags.
            properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info14Value);

            // ChannelId is declared on ChannelIdPropertiesBase and is read-write through a cast to
            // that type. It is the last slot in the array.
            var info15Value = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // No nullability flags are set for ChannelId, unlike Name and Description.
            properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info15Value);

            // All sixteen entries are returned, including the two always-ignored ones and the
            // three hidden duplicates. System.Text.Json applies the ignore and duplicate-name
            // rules when it builds the contract from this list.
            return properties;
        }
}
}
