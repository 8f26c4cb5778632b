/*
 * Provides the System.Text.Json property metadata that lets ReadOnlyCalculationResultContext write
 * and read DateTimeOffsetVariable objects, reaching each member through static getter and setter
 * delegates. The one method builds a fixed array of JsonPropertyInfo entries that covers the
 * variable's whole type chain: members declared on DateTimeOffsetVariable, the Value of
 * PrimitiveVariable<DateTimeOffset?>, the DocumentVariable members and the ChannelIdPropertiesBase
 * channel id. Each entry's flags decide whether the member is written, read back, skipped entirely
 * or checked for null. Every getter casts the incoming object to its own declaring type, so the
 * instance must be assignable to all four of those types.
 */
#pragma warning disable

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using global::ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using global::ZallaRen.AnalyticsProperties.Variables;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Reflection;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Each CreatePropertyInfo call binds its property to these options, so every setting left
        /// null in the descriptors below is taken from them: the converter, the number handling and
        /// the naming policy.
        /// </summary>
        private static JsonPropertyInfo[] DateTimeOffsetVariablePropInit(JsonSerializerOptions options)
        {
            // There are fifteen slots, one per infoN block, and indexes 0 to 14 are each assigned
            // exactly once. Adding or removing a member means changing this size and renumbering
            // every later slot, or the array ends up with a null entry or an index out of range.
            var properties = new JsonPropertyInfo[15];
            // This is TypeName as declared on DateTimeOffsetVariable itself. It is flagged virtual
            // and has no setter, so it is written on serialization, but an incoming TypeName
            // cannot be stored back on the object. The same name appears again in slot 11 with
            // DocumentVariable as its declaring type.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable).GetProperty("TypeName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            // Because JsonPropertyName is null, the JSON key comes from PropertyName, passed
            // through the options' naming policy when one is set.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // This marks the getter as non-nullable. When the options respect nullable
            // annotations, a null TypeName at write time raises a JsonException instead of
            // emitting a JSON null.
            properties[0].IsGetNullable = false;
            // BaseName follows the same pattern as TypeName: it is read-only, flagged virtual and
            // declared here on DateTimeOffsetVariable. It is repeated for DocumentVariable in slot
            // 12.
            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable).GetProperty("BaseName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            // This applies the same write-time null check as slot 0; with no setter there is no
            // read-side flag to set.
            properties[1].IsGetNullable = false;
            // InstanceType, typed VariableType, is the third read-only virtual member declared on
            // DateTimeOffsetVariable. Slot 13 repeats it for DocumentVariable.
            var info2 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                // With Converter left null, the way a VariableType value is written is decided by
                // whatever converter the options resolve for that type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable).GetProperty("InstanceType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<Type>(), null),
            };
            // No nullability flag follows this entry, so neither direction checks it for null.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info2);
            // DoubleValue is listed but excluded in both directions. IgnoreCondition.Always
            // applies and no getter or setter is supplied, so its value never reaches JSON and a
            // DoubleValue key in input is not applied to the object.
            var info3 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DoubleValue",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable).GetProperty("DoubleValue", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(double), global::System.Array.Empty<Type>(), null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<double>(options, info3);
            // Value is the DateTimeOffset payload itself and the only member from the
            // DateTimeOffsetVariable level downward with both a getter and a setter, so it is the
            // one that round-trips. Both delegates cast to PrimitiveVariable<DateTimeOffset?>, so
            // an object that is not that exact generic instantiation fails the cast.
            var info4 = new JsonPropertyInfoValues<global::System.DateTimeOffset?>
            {
                // DeclaringType is the generic base rather than DateTimeOffsetVariable, so the
                // attribute lookup below inspects the base's Value property.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::System.DateTimeOffset?>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::System.DateTimeOffset?>)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::System.DateTimeOffset?>)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::System.DateTimeOffset?>).GetProperty("Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset?), global::System.Array.Empty<Type>(), null),
            };
            // No IsGetNullable or IsSetNullable marking is made here. A null timestamp is written
            // as JSON null, and a JSON null is accepted on reading, which matches the
            // DateTimeOffset? type.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTimeOffset?>(options, info4);
            // Name comes from DocumentVariable and has both a getter and a setter, so it is
            // written and restored.
            var info5 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            // Name is non-nullable in both directions. When nullable annotations are respected,
            // writing a null Name or reading a JSON null into it raises a JsonException.
            properties[5].IsGetNullable = false;
            properties[5].IsSetNullable = false;
            // Description, also from DocumentVariable, is read-write and follows the same rules as
            // Name.
            var info6 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
            // It gets the same two-way null rejection as Name, so a JSON null in the Description
            // field fails deserialization when annotations are respected.
            properties[6].IsGetNullable = false;
            properties[6].IsSetNullable = false;
            // DescriptionOrName has only a getter. Its JSON value is whatever the DocumentVariable
            // getter computes at write time, and the key is not applied on reading because no
            // setter exists to receive it.
            var info7 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, info7);
            // Only the getter flag is set, because an entry with a null Setter never reads a value
            // in.
            properties[7].IsGetNullable = false;
            // Restriction, typed VariableRestriction, is read-write.
            var info8 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
            {
                // With Converter left null, the nested JSON shape of a restriction is governed by
                // the converter or metadata the options supply for VariableRestriction.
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), global::System.Array.Empty<Type>(), null),
            };
            // Restriction is non-nullable on both write and read, so a null restriction fails in
            // either direction when annotations are respected.
            properties[8] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info8);
            properties[8].IsGetNullable = false;
            properties[8].IsSetNullable = false;
            // SupportsRestrictions is a read-only bool. It is written on serialization, and with
            // no setter any value found in JSON is not stored.
            var info9 = new JsonPropertyInfoValues<bool>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<Type>(), null),
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info9);
            // Error is a read-only string taken from DocumentVariable, so it appears in written
            // output only.
            var info10 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            properties[10] = JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
            // A null Error at write time raises a JsonException when the options respect nullable
            // annotations.
            properties[10].IsGetNullable = false;
            // This is TypeName again, now with DocumentVariable as the declaring type. Slot 0
            // holds the DateTimeOffsetVariable entry of the same name, and both entries are
            // flagged virtual.
            var info11 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            // The write-side null check matches slot 0, so both TypeName entries reject a null the
            // same way.
            properties[11] = JsonMetadataServices.CreatePropertyInfo<string>(options, info11);
            properties[11].IsGetNullable = false;
            // BaseName again, declared on DocumentVariable. It pairs with slot 1 and is read-only
            // and virtual like it.
            var info12 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            properties[12] = JsonMetadataServices.CreatePropertyInfo<string>(options, info12);
            // It has the same non-nullable getter marking as its counterpart in slot 1.
            properties[12].IsGetNullable = false;
            // InstanceType again, declared on DocumentVariable. It pairs with slot 2 and is
            // read-only and virtual.
            var info13 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                // As in slot 2, this entry leaves the converter to the options and sets no
                // nullability flag afterwards.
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<Type>(), null),
            };
            properties[13] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info13);
            // ChannelId is the last slot and is the only member taken from
            // ChannelIdPropertiesBase. It is read-write, so it round-trips together with Name,
            // Description, Restriction and Value.
            var info14 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase).GetProperty("ChannelId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<Type>(), null),
            };
            // No nullability marking follows. Unlike Name and Description, a null ChannelId is
            // written as JSON null, and a JSON null is accepted on reading.
            properties[14] = JsonMetadataServices.CreatePropertyInfo<string>(options, info14);
            // The array is returned in the order it was filled: the DateTimeOffsetVariable
            // declarations first, then PrimitiveVariable, then DocumentVariable, and
            // ChannelIdPropertiesBase last.
            return properties;
        }
    }
}
#pragma warning restore
