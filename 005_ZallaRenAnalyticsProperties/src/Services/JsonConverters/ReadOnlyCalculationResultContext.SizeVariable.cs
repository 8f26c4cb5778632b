/*
 * Builds the System.Text.Json property metadata for SizeVariable without runtime reflection over
 * its members: one private static method fills a fixed array of fourteen JsonPropertyInfo entries
 * and returns it. Each entry pairs a JsonPropertyInfoValues record, which carries the name, the
 * declaring type, strongly typed getter and setter delegates and the nullability flags, with a
 * CreatePropertyInfo call that binds it to the supplied JsonSerializerOptions. The entries span
 * three declaring types, SizeVariable, DocumentVariable and ChannelIdPropertiesBase, so inherited
 * members are described here too. Nothing is cached in this method, and no state is shared between
 * calls.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

#pragma warning disable SYSLIB1223

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns a new array on each call, built against the given options, so the options
        /// instance decides naming policy, converters and ignore rules for every entry. The getter
        /// and setter delegates cast the incoming object to the declaring type named in each entry,
        /// so the array only works for instances that are of that type. The entries carry no Order
        /// values, so the array order is the order the serializer sees them in.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SizeVariablePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length of 14 must match the number of infoN blocks below, indices 0 to 13, each
            // assigned exactly once; adding a property means growing this size and adding an
            // index.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[14];

            // Width is a read-write double declared directly on SizeVariable, so it serializes and
            // can also be set during deserialization through the Setter delegate.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                // Converter, IgnoreCondition, NumberHandling and JsonPropertyName are all left
                // empty, so the converter for double comes from the options, the options'
                // DefaultIgnoreCondition and NumberHandling apply, and the emitted name is
                // PropertyName passed through any PropertyNamingPolicy, for example "Width" stays
                // "Width" with no policy.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.SizeVariable)obj).Width,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Variables.SizeVariable)obj).Width = value,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "Width",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable).GetProperty("Width", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(double),global::System.Array.Empty<global::System.Type>(),null),
            };
            // CreatePropertyInfo turns the value record into a live JsonPropertyInfo tied to these
            // options; after this, flags such as IsGetNullable can still be changed on the
            // returned object, as later entries do.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info0);

            // Height has the same shape as Width: a public, non-virtual, read-write double on
            // SizeVariable.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                // The AttributeProviderFactory lambda looks up the property by name, instance
                // binding, exact return type and an empty index parameter list, so it cannot match
                // an indexer; it is only a delegate, so reflection runs only if attributes are
                // asked for.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.SizeVariable)obj).Height,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Variables.SizeVariable)obj).Height = value,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "Height",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable).GetProperty("Height", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(double),global::System.Array.Empty<global::System.Type>(),null),
            };
            // No nullability flags are set for the double entries, since a value type cannot be
            // null.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info1);

            // InstanceType on SizeVariable has a getter but a null Setter, so it is written out on
            // serialization but a value found in JSON has no setter to assign it.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                // IsVirtual is true here, and the same name appears again later with
                // DocumentVariable as declaring type; this SizeVariable entry sits earlier in the
                // array.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.SizeVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType),global::System.Array.Empty<global::System.Type>(),null),
            };
            // VariableType gets no nullability flags, the same as the double entries.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info2);

            // TypeName as declared on SizeVariable: virtual and getter-only, like InstanceType
            // above.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.SizeVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(string),global::System.Array.Empty<global::System.Type>(),null),
            };
            // The entry is created first and then adjusted, because the nullability flags live on
            // JsonPropertyInfo rather than on the value record.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            // IsGetNullable = false marks the getter result as a non-nullable reference; when the
            // options enable RespectNullableAnnotations, serializing an instance whose TypeName
            // returns null throws instead of writing null.
            properties[3].IsGetNullable = false;

            // Name is declared on DocumentVariable and is read-write, so it round-trips through
            // both the getter and the setter.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name = value,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(string),global::System.Array.Empty<global::System.Type>(),null),
            };
            // Same creation step as above, now for a string that can be both read and written.
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            // Null coming out of the getter is treated as a violation when nullable annotations
            // are respected.
            properties[4].IsGetNullable = false;
            // IsSetNullable = false does the same for deserialization: a JSON null for Name is
            // rejected under RespectNullableAnnotations rather than passed to the setter.
            properties[4].IsSetNullable = false;

            // Description, also on DocumentVariable, follows the Name pattern exactly: read-write
            // string, non-nullable in both directions.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description = value,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(string),global::System.Array.Empty<global::System.Type>(),null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            properties[5].IsGetNullable = false;
            // Both flags are needed because Description has a setter; read-only entries below set
            // only IsGetNullable.
            properties[5].IsSetNullable = false;

            // DescriptionOrName is getter-only, so it appears in output but is never assigned from
            // input.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // Its declaring type is DocumentVariable, so the getter casts to DocumentVariable
                // rather than SizeVariable.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).DescriptionOrName,
                Setter = null,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "DescriptionOrName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(string),global::System.Array.Empty<global::System.Type>(),null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
            // Only the get side is marked non-nullable because there is no setter to guard.
            properties[6].IsGetNullable = false;

            // Restriction holds a VariableRestriction, a reference type here since nullability
            // flags are set on it, and it is read-write.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction = value,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "Restriction",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),global::System.Array.Empty<global::System.Type>(),null),
            };
            // Created with the VariableRestriction type argument so the converter for that type is
            // resolved from the options.
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info7);
            properties[7].IsGetNullable = false;
            // A JSON null for Restriction is refused on read under RespectNullableAnnotations, in
            // the same way as Name and Description.
            properties[7].IsSetNullable = false;

            // SupportsRestrictions is a getter-only bool, so it is written out but ignored as
            // input.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).SupportsRestrictions,
                Setter = null,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "SupportsRestrictions",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(bool),global::System.Array.Empty<global::System.Type>(),null),
            };
            // Being a value type, it needs no nullability flags after creation.
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

            // Error is a getter-only string on DocumentVariable; like the other read-only strings
            // it is marked non-nullable on the get side only.
            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Error,
                Setter = null,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "Error",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(string),global::System.Array.Empty<global::System.Type>(),null),
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
            // Under RespectNullableAnnotations a null Error makes serialization throw rather than
            // emit null.
            properties[9].IsGetNullable = false;

            // This is the second entry named TypeName, now with DocumentVariable as declaring
            // type; both entries are virtual and getter-only, and the SizeVariable one at index 3
            // comes first in the array.
            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(string),global::System.Array.Empty<global::System.Type>(),null),
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
            // The flag is repeated on this entry because each JsonPropertyInfo carries its own
            // nullability state.
            properties[10].IsGetNullable = false;

            // BaseName is a virtual, getter-only string on DocumentVariable, handled like
            // TypeName.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(string),global::System.Array.Empty<global::System.Type>(),null),
            };
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info11);
            // Same get-side non-null marking as the other read-only strings.
            properties[11].IsGetNullable = false;

            // Second InstanceType entry, declared on DocumentVariable and virtual like the one at
            // index 2.
            var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType),global::System.Array.Empty<global::System.Type>(),null),
            };
            // As a VariableType value, it needs no nullability adjustment.
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info12);

            // ChannelId comes from ChannelIdPropertiesBase and is read-write; its getter and
            // setter cast to that base type.
            var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId = value,
                IgnoreCondition = default(global::System.Nullable<JsonIgnoreCondition>),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Nullable<global::System.Text.Json.Serialization.JsonNumberHandling>),
                PropertyName = "ChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,null,typeof(string),global::System.Array.Empty<global::System.Type>(),null),
            };
            // No nullability flags are changed for ChannelId, so null is accepted when writing and
            // when reading, unlike Name or Description.
            properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info13);

            // The caller receives the full array with all fourteen slots filled; the entries are
            // already bound to the options passed in, so the array should not be reused with a
            // different options instance.
            return properties;
        }
    }
}
