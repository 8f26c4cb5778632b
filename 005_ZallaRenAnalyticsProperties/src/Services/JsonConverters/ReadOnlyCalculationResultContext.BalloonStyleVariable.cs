/*
 * Builds the System.Text.Json property metadata that lets this serializer context read and write a
 * BalloonStyleVariable. BalloonStyleVariablePropInit turns each exposed property into a
 * JsonPropertyInfoValues record holding a typed getter, an optional setter, the declaring type and
 * a lazy attribute lookup, then binds that record to the options. The properties come from several
 * levels of the type: BalloonStyleVariable itself, PrimitiveVariable<BalloonStyle> for Value,
 * DocumentVariable for the naming, restriction and error members, and ChannelIdPropertiesBase for
 * ChannelId. Entries without a setter are only written, and the nullability flags set after each
 * entry decide which members may carry null when nullable annotations are enforced.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common.Translations;
using ZallaRen.Common;
using System.ComponentModel;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Takes the options the context resolves with, so every CreatePropertyInfo call below
        /// picks up converters and naming from the same options. Each call allocates a new array
        /// and new JsonPropertyInfo objects, and nothing here caches them. The slot order is the
        /// order in which the properties are handed to the serializer.
        /// </summary>
        private static JsonPropertyInfo[] BalloonStyleVariablePropInit(JsonSerializerOptions options)
        {
            // The length has to match the number of slots filled below. Every index from 0 to 12
            // is assigned; a slot left out would stay null in the returned array.
            var properties = new JsonPropertyInfo[13];
            // TypeName as declared on BalloonStyleVariable. The getter casts to DocumentVariable,
            // so an object that does not derive from it makes the cast throw InvalidCastException.
            // Setter null means the value is written out but never assigned from incoming JSON.
            // The attribute factory looks the property up by name, string return type and no index
            // parameters, including non-public members, and runs only when attributes are asked
            // for.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Converter is null, so the string converter comes from the options passed in rather
            // than from this record.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Marks the getter as non-nullable. When the options respect nullable annotations, a
            // null TypeName raises an error during serialization instead of being written as null.
            properties[0].IsGetNullable = false;

            // InstanceType as declared on BalloonStyleVariable, typed VariableType and read-only.
            // Like slot 0, it reads through the DocumentVariable cast.
            var info1 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                // IsProperty, IsPublic and IsVirtual are descriptive metadata for the serializer;
                // the getter lambda is what actually reads the value.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null)
            };
            // No nullability flag is changed here, so the defaults CreatePropertyInfo chose for
            // VariableType stay in effect.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info1);

            // Value is the only member declared on the closed generic
            // PrimitiveVariable<BalloonStyle>. Both getter and setter cast to that exact type, so
            // the object must be, or derive from, PrimitiveVariable<BalloonStyle>.
            var info2 = new JsonPropertyInfoValues<global::ZallaRen.Common.Enums.BalloonStyle>
            {
                // This is the first read-write entry. Unlike slots 0 and 1, it is not virtual, and
                // it takes part in deserialization through the setter.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.BalloonStyle>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.BalloonStyle>)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.BalloonStyle>)obj).Value = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.BalloonStyle>).GetProperty("Value", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.Common.Enums.BalloonStyle), global::System.Array.Empty<global::System.Type>(), null)
            };
            // With no per-property converter, BalloonStyle values go through whatever converter
            // the options supply for that type. For an enum without a registered converter, that
            // is its numeric value.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.BalloonStyle>(options, info2);

            // Name has both a getter and a setter on DocumentVariable, so it round-trips: it is
            // written on serialize and assigned back on deserialize.
            var info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // JsonPropertyName is null, so the JSON key is PropertyName passed through the
            // options' naming policy, if one is set.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            // Non-nullable on the read side: under enforced annotations, serializing a
            // DocumentVariable whose Name is null fails.
            properties[3].IsGetNullable = false;
            // Non-nullable on the write side too: a JSON null for Name is rejected during
            // deserialization instead of being stored.
            properties[3].IsSetNullable = false;

            // Description follows the same read-write pattern as Name, with the same
            // DocumentVariable cast in both directions.
            var info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // As with Name, both nullability directions are switched off right after creation, so
            // Description may be neither written nor read as null under enforced annotations.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // DescriptionOrName is output-only. An incoming value under this key has no setter to
            // receive it, so Name and Description are the members that carry data back in.
            var info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).DescriptionOrName,
                Setter = null,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "DescriptionOrName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Bound with the string converter from options, like the other string entries.
            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            // Only IsGetNullable is set because there is no setter whose nullability could matter.
            properties[5].IsGetNullable = false;

            // Restriction is read-write and typed VariableRestriction. Its own contents are
            // handled by whatever metadata the options resolve for that type, not by this method.
            var info6 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
            {
                // Declared on DocumentVariable and not virtual, like Name and Description.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Restriction",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), global::System.Array.Empty<global::System.Type>(), null)
            };
            // The property is flagged non-nullable both ways.
            properties[6] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info6);
            // Under enforced annotations, a null Restriction is rejected when writing.
            properties[6].IsGetNullable = false;
            // A JSON null for Restriction is rejected when reading, so the setter never receives
            // null through this path.
            properties[6].IsSetNullable = false;

            // SupportsRestrictions is a read-only bool on DocumentVariable, so it is written out
            // but ignored on input.
            var info7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).SupportsRestrictions,
                Setter = null,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "SupportsRestrictions",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            };
            // A bool getter cannot return null, so no nullability flag is needed after creation.
            properties[7] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);

            // Error is a read-only string on DocumentVariable. It appears in output, and incoming
            // JSON cannot set it.
            var info8 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Error,
                Setter = null,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Error",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
            // Non-nullable on get, so enforcement would reject a null Error while serializing.
            properties[8].IsGetNullable = false;

            // TypeName again, this time with DocumentVariable as the declaring type and attribute
            // source. The getter is the same cast and member access as slot 0, so both entries
            // read the same value from a given object.
            var info9 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Bound the same way as slot 0, with the string converter from options.
            properties[9] = JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
            // Same non-nullable getter rule as slot 0.
            properties[9].IsGetNullable = false;

            // BaseName is a virtual, read-only string on DocumentVariable.
            var info10 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Created from the options like the other string entries.
            properties[10] = JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
            // Non-nullable getter, so a null BaseName is rejected on serialize when annotations
            // are enforced.
            properties[10].IsGetNullable = false;

            // InstanceType again, with DocumentVariable as the declaring type. Its getter is
            // identical to slot 1, so both entries yield the same VariableType value.
            var info11 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                // Virtual and read-only, matching slot 1 in everything but the declaring type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null)
            };
            // As with slot 1, the nullability defaults are left untouched.
            properties[11] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info11);

            // ChannelId is declared on ChannelIdPropertiesBase. Getter and setter cast to that
            // type, so the object must derive from ChannelIdPropertiesBase as well as from
            // DocumentVariable for every slot to work.
            var info12 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "ChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // No nullability flags are set for ChannelId, so its defaults apply. A null value is
            // written and read as null even when annotations are enforced, unlike Name or
            // Description.
            properties[12] = JsonMetadataServices.CreatePropertyInfo<string>(options, info12);
            // The array is returned as filled, in slot order 0 to 12.
            return properties;
        }
    }
}
