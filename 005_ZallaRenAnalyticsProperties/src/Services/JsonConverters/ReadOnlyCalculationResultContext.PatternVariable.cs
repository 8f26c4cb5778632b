/*
 * Lists the thirteen properties the serializer sees on a PatternVariable, each as a
 * JsonPropertyInfo built from a values record. Each record holds a getter, an optional setter, the
 * declaring type, the property name and a reflection lookup for the property's attributes. The
 * entries run from members declared on PatternVariable, through those declared on
 * DocumentVariable, to ChannelId on ChannelIdPropertiesBase. TypeName and InstanceType appear
 * twice, once per declaring type. Tally: five entries have setters (PatternColor, Name,
 * Description, Restriction, ChannelId) and eight do not, giving 5 + 8 = 13.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using global::System;
using global::System.Buffers;
using global::System.Buffers.Binary;
using global::System.CodeDom.Compiler;
using global::System.Collections.Generic;
using global::System.Collections.Immutable;
using global::System.Diagnostics;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Diagnostics.SymbolStore;
using global::System.Globalization;
using global::System.Linq.Expressions;
using global::System.Numerics;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Runtime.Serialization;
using global::System.Text.Encodings.Web;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;
using global::System.Text.Json.Serialization.Metadata;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds a new array on every call and caches nothing. The options passed in go to every
    /// CreatePropertyInfo call, so all thirteen entries are bound to the same options.
    /// </summary>
    private static JsonPropertyInfo[] PatternVariablePropInit(JsonSerializerOptions options)
    {
        // Thirteen slots, indices 0 to 12; each info record below fills exactly one slot, in the
        // order the records are built.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[13];
        // PatternColor is the only entry declared on PatternVariable itself that has a setter, so
        // it is the only one of that type's own entries that reading JSON can assign.
        var info0 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
        {
            // Converter null leaves the GradientColor converter to be resolved from the options
            // instead of fixing one here. IgnoreCondition and NumberHandling at default add no
            // per-property override.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.PatternVariable)obj).PatternColor,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Variables.PatternVariable)obj).PatternColor = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "PatternColor",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable).GetProperty("PatternColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        // IsGetNullable and IsSetNullable false mark PatternColor as non-nullable in both
        // directions; this has an effect only when the options enforce nullable annotations.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, info0);
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;
        // TypeName as declared on PatternVariable: it is marked virtual and has no setter, so it
        // is written out but never assigned from JSON.
        var info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.PatternVariable)obj).TypeName,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TypeName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable).GetProperty("TypeName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        // Only the getter is marked non-nullable, because this entry has no setter for the flag on
        // the set side to apply to.
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
        properties[1].IsGetNullable = false;
        // InstanceType as declared on PatternVariable: virtual and read-only, like TypeName above.
        var info2 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.PatternVariable)obj).InstanceType,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "InstanceType",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable).GetProperty("InstanceType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        // No nullability flags are set on this entry, unlike the string and object entries.
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info2);
        // From here on, the entries are declared on DocumentVariable. Each getter and setter casts
        // the received object to DocumentVariable, so the member is read or written as that type
        // declares it.
        var info3 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        // Name has both getter and setter, and both are marked non-nullable.
        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
        properties[3].IsGetNullable = false;
        properties[3].IsSetNullable = false;
        // Description is read-write like Name, with the same non-nullable marking on both sides.
        var info4 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Description",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
        properties[4].IsGetNullable = false;
        properties[4].IsSetNullable = false;
        // DescriptionOrName has no setter, so it is output only; its getter is marked
        // non-nullable.
        var info5 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).DescriptionOrName,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DescriptionOrName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
        properties[5].IsGetNullable = false;
        // Restriction is the one object-typed entry on DocumentVariable that can be set; JSON
        // values for it go through the setter, marked non-nullable on both sides.
        var info6 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Restriction",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info6);
        properties[6].IsGetNullable = false;
        properties[6].IsSetNullable = false;
        // SupportsRestrictions is a read-only bool; like the other value-typed entries, it carries
        // no nullability flags.
        var info7 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).SupportsRestrictions,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "SupportsRestrictions",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);
        // Error is read-only, with a getter marked non-nullable.
        var info8 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Error,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Error",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
        properties[8].IsGetNullable = false;
        // Second TypeName entry, with the same JSON name as slot 1; here the getter casts to
        // DocumentVariable, while slot 1 casts to PatternVariable.
        var info9 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TypeName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
        properties[9].IsGetNullable = false;
        // BaseName is marked virtual and has no setter.
        var info10 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "BaseName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
        properties[10].IsGetNullable = false;
        // Second InstanceType entry, matching slot 2 in name and type but declared on
        // DocumentVariable.
        var info11 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "InstanceType",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info11);
        // Last slot, 12: ChannelId is declared on ChannelIdPropertiesBase and is read-write; no
        // nullability flags follow this entry.
        var info12 = new JsonPropertyInfoValues<string>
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
            AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info12);
        // Returns all thirteen entries in slot order, from index 0 (PatternColor) to index 12
        // (ChannelId).
        return properties;
    }
}
