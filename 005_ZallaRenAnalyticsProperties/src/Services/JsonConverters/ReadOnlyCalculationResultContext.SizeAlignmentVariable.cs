/*
 * Builds the JSON property metadata that ReadOnlyCalculationResultContext uses to serialize and
 * deserialize SizeAlignmentVariable instances. One static method returns thirteen JsonPropertyInfo
 * entries, one for each exposed property. The properties come from SizeAlignmentVariable itself,
 * PrimitiveVariable<HorizontalAlignment>, DocumentVariable and ChannelIdPropertiesBase. Each entry
 * pairs a property name with typed getter and setter delegates that cast the object to its
 * declaring type, so values are read and written without reflection. Properties with no setter are
 * written out but cannot be filled when reading, and nullability flags set after each entry is
 * created mark which values must not be null.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Variables;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows;

#nullable disable annotations // Nullability of reference types is determined by the original code.

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Defines a compile-time, source-generated type information resolver and serialization context for JSON serialization.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Called with the context's options to produce the property list for
        /// SizeAlignmentVariable. A new array is built on every call. Entries run from
        /// SizeAlignmentVariable's own properties through PrimitiveVariable, DocumentVariable and
        /// finally ChannelIdPropertiesBase.
        /// </summary>
        private static JsonPropertyInfo[] SizeAlignmentVariablePropInit(JsonSerializerOptions options)
        {
            // The size 13 must match the entries filled below, indices 0 through 12. Adding a
            // property means growing this array and using the next free index.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[13];

            // TypeName as declared on SizeAlignmentVariable is virtual and read-only (Setter
            // null), so it is written during serialization but never set when reading. Converter
            // and NumberHandling are null, so the options decide both. A null JsonPropertyName
            // means the JSON key is PropertyName after any naming policy in the options.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(SizeAlignmentVariable),
                Converter = null,
                Getter = static obj => ((SizeAlignmentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SizeAlignmentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null)
            };

            // CreatePropertyInfo binds these values to the given options, so any converter
            // registered there for string applies to this property.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Declares the getter result non-null. The serializer checks this only when the
            // options respect nullable annotations; in that case a null TypeName makes
            // serialization fail.
            properties[0].IsGetNullable = false;

            // InstanceType on SizeAlignmentVariable has no setter and gets no nullability flags.
            // AttributeProviderFactory, here as in every entry, looks the property up by
            // reflection only when attributes are asked for. It matches the name, the exact return
            // type and an empty index list across public and non-public instance members.
            var info1 = new JsonPropertyInfoValues<VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(SizeAlignmentVariable),
                Converter = null,
                Getter = static obj => ((SizeAlignmentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SizeAlignmentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(VariableType), global::System.Array.Empty<Type>(), null)
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<VariableType>(options, info1);

            // Value is declared on PrimitiveVariable<HorizontalAlignment>, so the getter and
            // setter cast through that generic type. This is the only entry typed as the WPF
            // HorizontalAlignment enum. With no converter, its JSON form is whatever the options
            // choose for enums: numeric unless a string enum converter is registered.
            var info2 = new JsonPropertyInfoValues<HorizontalAlignment>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(PrimitiveVariable<HorizontalAlignment>),
                Converter = null,
                Getter = static obj => ((PrimitiveVariable<HorizontalAlignment>)obj).Value,
                Setter = static (obj, value) => ((PrimitiveVariable<HorizontalAlignment>)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(PrimitiveVariable<HorizontalAlignment>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(HorizontalAlignment), global::System.Array.Empty<Type>(), null)
            };

            // Because this entry has a setter, deserialization can write the alignment back into
            // Value.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<HorizontalAlignment>(options, info2);

            // Name on DocumentVariable can be read and written. The two flags after it forbid null
            // in both directions, under the same options condition as TypeName.
            var info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Name,
                Setter = static (obj, value) => ((DocumentVariable)obj).Name = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null)
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            // With IsSetNullable false and nullable annotations respected, a JSON null for Name is
            // rejected instead of being assigned.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // Description follows the same read-write, non-null pattern as Name.
            var info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Description,
                Setter = static (obj, value) => ((DocumentVariable)obj).Description = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null)
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // DescriptionOrName has no setter, so it appears in written JSON, but any value for it
            // in the input is not stored. Only its getter is declared non-null.
            var info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).DescriptionOrName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DescriptionOrName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null)
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            properties[5].IsGetNullable = false;

            // Restriction is a read-write VariableRestriction value, declared non-null in both
            // directions like Name and Description.
            var info6 = new JsonPropertyInfoValues<VariableRestriction>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Restriction,
                Setter = static (obj, value) => ((DocumentVariable)obj).Restriction = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Restriction",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(VariableRestriction), global::System.Array.Empty<Type>(), null)
            };

            properties[6] = JsonMetadataServices.CreatePropertyInfo<VariableRestriction>(options, info6);
            properties[6].IsGetNullable = false;
            properties[6].IsSetNullable = false;

            // SupportsRestrictions is a getter-only bool. As a value type it needs no nullability
            // flags.
            var info7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).SupportsRestrictions,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SupportsRestrictions",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<Type>(), null)
            };

            properties[7] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);

            // Error is getter-only, so its text can be written out but is never restored from
            // JSON. Its getter is declared non-null.
            var info8 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).Error,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Error",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null)
            };

            properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
            properties[8].IsGetNullable = false;

            // TypeName appears a second time, now with DocumentVariable as the declaring type.
            // Both this entry and index 0 are virtual and share the same JSON name. The getter
            // here casts to DocumentVariable rather than to SizeAlignmentVariable.
            var info9 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null)
            };

            properties[9] = JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
            properties[9].IsGetNullable = false;

            // BaseName is virtual and getter-only like TypeName, and its getter result is declared
            // non-null.
            var info10 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null)
            };

            properties[10] = JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
            properties[10].IsGetNullable = false;

            // InstanceType is listed again with DocumentVariable as the declaring type, mirroring
            // index 1 but casting to DocumentVariable.
            var info11 = new JsonPropertyInfoValues<VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(DocumentVariable),
                Converter = null,
                Getter = static obj => ((DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(VariableType), global::System.Array.Empty<Type>(), null)
            };

            properties[11] = JsonMetadataServices.CreatePropertyInfo<VariableType>(options, info11);

            // ChannelId from ChannelIdPropertiesBase can be read and written. No nullability flags
            // follow it, so null is accepted both when writing and when reading.
            var info12 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null)
            };

            properties[12] = JsonMetadataServices.CreatePropertyInfo<string>(options, info12);

            // By this point every index from 0 to 12 has been assigned once, so the caller gets an
            // array with no empty slots.
            return properties;
        }
    }
}
