#pragma warning disable CS1591

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the descriptors against the given options in a fixed order, and the array index
        /// is the order in which System.Text.Json considers them. The two members declared on
        /// MarkerSizeVariable come first, at 0 and 1, before the inherited ones.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] MarkerSizeVariablePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The size must match the slots filled below, 0 through 12, so adding or removing a
            // property means changing both this count and the indices that follow.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[13];

            // TypeName as declared on MarkerSizeVariable; IsVirtual is true and Setter is null, so
            // the value appears in output but a TypeName in incoming JSON is never assigned.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // Converter, IgnoreCondition and NumberHandling are null, so the converter, ignore
                // rule and number handling come from the options. JsonPropertyName is null, so the
                // JSON name is PropertyName passed through the options' naming policy, for example
                // "TypeName" becoming "typeName" under camel case.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CreatePropertyInfo binds the descriptor values to these options, so later
            // adjustments such as IsGetNullable must go on the returned object, not on info0.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Marks the getter non-nullable, so with nullable annotations respected, a null
            // TypeName fails on write instead of being emitted as null; there is no setter, so
            // IsSetNullable is not touched.
            properties[0].IsGetNullable = false;

            // InstanceType as declared on MarkerSizeVariable, typed as the VariableType enum and
            // read-only like TypeName.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null),
            };
            // No nullability flags, because VariableType is a value type and can neither produce
            // nor receive null.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info1);

            // Value belongs to PrimitiveVariable<double>; the casts in the getter and setter
            // succeed only because the object being serialized is usable as that type, and this is
            // the only entry whose declaring type is generic.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                // Its AttributeProviderFactory finds the property by name, by return type double
                // and by an empty parameter list, so it matches the non-indexed Value; GetProperty
                // returns null if the name or type on the class changes without this line.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<double>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<double>)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<double>)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<double>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            // double needs no nullability marking, and because NumberHandling is null, quoted
            // numbers or named literals such as NaN are accepted or rejected according to the
            // options.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info2);

            // Name is the first DocumentVariable member and has both getter and setter, so it
            // round-trips.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            // Marked non-nullable in both directions: when nullable annotations are respected,
            // writing a null Name fails, and so does reading a JSON null into it, rather than null
            // being passed through.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // Description round-trips like Name.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            // Same two-way non-null marking as Name, so a JSON null for Description is rejected
            // when annotations are respected.
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // DescriptionOrName has no setter, so it is output-only, and any value for it in
            // incoming JSON is not assigned back.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).DescriptionOrName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DescriptionOrName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            // Getter-only, so only the write side is marked non-nullable.
            properties[5].IsGetNullable = false;

            // Restriction has a setter and is read and written through whatever metadata the
            // options resolve for VariableRestriction, since Converter is null.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Restriction",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info6);
            // Non-null in both directions, like Name and Description.
            properties[6].IsGetNullable = false;
            properties[6].IsSetNullable = false;

            // SupportsRestrictions is a read-only bool: written on output, never set from JSON,
            // and as a value type it needs no nullability marking.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).SupportsRestrictions,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SupportsRestrictions",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);

            // Error is a getter-only string.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Error,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Error",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
            // With annotations respected, a null Error makes the write fail, so its getter is
            // expected to return a string.
            properties[8].IsGetNullable = false;

            // A second TypeName entry, declared on DocumentVariable, carrying the same CLR name as
            // entry 0; both are virtual and differ only in DeclaringType, so a rename has to be
            // kept in step across both.
            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
            properties[9].IsGetNullable = false;

            // BaseName is getter-only and virtual on DocumentVariable.
            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
            // Same non-null getter marking as the other read-only strings.
            properties[10].IsGetNullable = false;

            // A second InstanceType entry, declared on DocumentVariable, mirroring entry 1 in the
            // same way the TypeName pair does.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info11);

            // ChannelId comes from ChannelIdPropertiesBase, the last type in this chain of casts,
            // and round-trips through its setter.
            var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
                PropertyName = "ChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // No nullability flags follow, so ChannelId keeps the defaults for a string and null
            // is accepted on both write and read.
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info12);

            // Nothing here caches the array, so each call builds fresh descriptors bound to the
            // options it was given.
            return properties;
        }
    }
}
