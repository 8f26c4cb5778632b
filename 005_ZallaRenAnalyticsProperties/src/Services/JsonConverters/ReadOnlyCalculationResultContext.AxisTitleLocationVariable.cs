/*
 * Tells System.Text.Json how to read and write an AxisTitleLocationVariable, as an ordered table
 * of thirteen property descriptors. Each descriptor pairs a JSON name with static delegates that
 * cast the boxed object to the declaring type and get or set one member, so values are reached
 * without reflection; reflection runs only when attribute data is asked for. Entries run from
 * AxisTitleLocationVariable itself, through PrimitiveVariable<AxisTitleLocation> and
 * DocumentVariable, to ChannelIdPropertiesBase. Members with no setter are written but never
 * filled on read. Several entries are marked non-nullable, so options that respect nullable
 * annotations reject null for them.
 */
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common.Enums;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Binds every descriptor to the given options and returns a fresh array on each call, with
        /// nothing cached here, so calls with different options give independent metadata. No entry
        /// sets an Order, so the properties keep this array's sequence.
        /// </summary>
        private static JsonPropertyInfo[] AxisTitleLocationVariablePropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of slots filled below. Adding an entry without
            // raising 13 throws IndexOutOfRangeException, and raising it without filling the new
            // slot leaves a null element in the returned array.
            var properties = new JsonPropertyInfo[13];

            // TypeName is taken from the most derived type and has no setter, so it is written and
            // skipped on read. Converter, IgnoreCondition, NumberHandling and JsonPropertyName are
            // left null, so the options supply the string converter, the default ignore condition
            // and the number handling, and their naming policy applies to PropertyName. The same
            // holds for every entry below.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            // CreatePropertyInfo turns the plain values into a live JsonPropertyInfo tied to these
            // options. The nullability flags exist only on that result, so they have to be set
            // after this call.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // The getter is marked as never returning null. When the options respect nullable
            // annotations, writing an instance whose TypeName is null fails instead of emitting
            // null. There is no setter, so no read-side flag is needed.
            properties[0].IsGetNullable = false;

            // InstanceType of the derived type is also getter-only, so it appears in output but
            // input cannot change it. Its nullability flags stay at their defaults.
            var info1 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Value is declared on PrimitiveVariable<AxisTitleLocation> and is the first entry
            // with a setter, so reading JSON assigns it through the cast in Setter. With no
            // converter named here, the options decide the wire form. By default an enum is
            // written as its underlying number, and a string enum converter in the options writes
            // its member name instead.
            var info2 = new JsonPropertyInfoValues<global::ZallaRen.Common.Enums.AxisTitleLocation>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AxisTitleLocation>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AxisTitleLocation>)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AxisTitleLocation>)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AxisTitleLocation>).GetProperty("Value", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.Common.Enums.AxisTitleLocation), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Name is a DocumentVariable member with both accessors, so it round-trips: the getter
            // supplies the written value, and the setter receives the value read from input.
            var info3 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // Both flags are false. Under nullable-annotation checking, writing fails when Name is
            // null, and a JSON null for Name is rejected on read instead of being stored.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // Description follows the same rules as Name: it is settable, and null is refused in
            // both directions once the flags below are applied.
            var info4 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // DescriptionOrName has no setter, so it appears in written JSON, but a value for it
            // in input is not assigned to anything. Only the write-side nullability flag is set
            // for it.
            var info5 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            properties[5].IsGetNullable = false;

            // Restriction is settable, so a read replaces the object's restriction with whatever
            // the options' converter for VariableRestriction produces.
            var info6 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Null is refused both ways under annotation checking. If input omits Restriction, the
            // setter is not called and the instance keeps the value it was created with.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            properties[6].IsGetNullable = false;
            properties[6].IsSetNullable = false;

            // SupportsRestrictions is a getter-only bool. It is written and never read back, and
            // as a value type it needs no nullability flags.
            var info7 = new JsonPropertyInfoValues<bool>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // Error is getter-only and non-nullable on the write side. Under annotation checking,
            // an instance whose Error is null therefore cannot be written at all.
            var info8 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);
            properties[8].IsGetNullable = false;

            // TypeName appears again, declared on DocumentVariable. The getter casts to that type,
            // but the property is virtual, so any override in the runtime type is what runs. The
            // entry from the derived type sits earlier, at index 0, and the same pairing holds for
            // InstanceType at indexes 1 and 11.
            var info9 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);
            properties[9].IsGetNullable = false;

            // BaseName is virtual and getter-only, so the runtime type's override, if it has one,
            // decides the written value. Nothing in input can set it.
            var info10 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Like the other getter-only strings, BaseName gets only the write-side flag. A null
            // BaseName then blocks writing under annotation checking.
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);
            properties[10].IsGetNullable = false;

            // InstanceType is declared on DocumentVariable. Like TypeName, it pairs with the
            // earlier derived-type entry, here index 1, and it keeps default nullability.
            var info11 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            // ChannelId comes from ChannelIdPropertiesBase, the farthest base type listed here. It
            // is settable, and unlike Name it keeps the default nullability flags, so a JSON null
            // is accepted and stored even when the options respect nullable annotations.
            var info12 = new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);

            // By this point all thirteen slots hold bound descriptors, in the derived-to-base
            // order shown above.
            return properties;
        }
    }
}
