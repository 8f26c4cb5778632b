/*
 * Tells System.Text.Json how to read and write an AxisTickModeVariable by building one
 * JsonPropertyInfo for each property that object exposes. The serializer options come in, a fixed
 * array of fourteen entries is filled in a set order, and the array is returned. Each entry pairs
 * a property name with a static getter, an optional setter and a lazy reflection lookup for the
 * property's attributes. The same object is cast to AxisTickModeVariable,
 * PrimitiveVariable<AxisTickMode>, DocumentVariable and ChannelIdPropertiesBase, so it must be an
 * instance of all four. Entries without a setter are output-only, and flags set after each entry
 * is created record which values are declared non-null.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

#nullable disable annotations // Annotations are not usable in this generated code; varies between compilers

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Source-generated JSON serializer context for types in this assembly.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
			/// <summary>
			/// Returns the property metadata for AxisTickModeVariable, built against the given
			/// options. Every call creates fresh JsonPropertyInfo objects and keeps no state
			/// between calls. The lambdas are static and capture nothing, so they depend only on
			/// the object handed to them at serialize or deserialize time.
			/// </summary>
			private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] AxisTickModeVariablePropInit(global::System.Text.Json.JsonSerializerOptions options)
			{
				// The size must equal the number of entries filled below, fourteen, at indices 0
				// to 13. Adding a property without growing the array throws
				// IndexOutOfRangeException. Growing it without filling the new slot leaves a null
				// element in the returned array.
				var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[14];
				// Entry 0 is TypeName, declared on AxisTickModeVariable itself. It is read-only
				// because its Setter is null.
				var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
				{
					// Converter null lets the options choose a converter from the property type.
					// The default IgnoreCondition and NumberHandling also fall back to the
					// options. With a null JsonPropertyName, the JSON name comes from PropertyName
					// through the options' naming policy, if one is set.
					IsProperty = true,
					IsPublic = true,
					IsVirtual = true,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
					Setter = null,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "TypeName",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable)
						.GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				};
				// Binds the raw values to these options, which is where the converter for the
				// string type is resolved. The AttributeProviderFactory lookup needs an exact
				// property name, return type and no index parameters. If the property is renamed
				// or retyped, the lookup finds nothing.
				properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
				// Marks the getter as never returning null. When the options are set to respect
				// nullable annotations, a null value here makes serialization fail instead of
				// writing JSON null.
				properties[0].IsGetNullable = false;
				// Entry 1 is InstanceType, typed VariableType, again declared on
				// AxisTickModeVariable and read-only.
				var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
				{
					// IsVirtual is true while the getter goes through DocumentVariable. Through
					// that cast, virtual dispatch still returns the value the runtime type
					// provides.
					IsProperty = true,
					IsPublic = true,
					IsVirtual = true,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
					Setter = null,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "InstanceType",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable)
						.GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null)
				};
				// Unlike the string entries, no nullability flag is set after this VariableType
				// entry, so it keeps the default.
				properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info1);
				// Entry 2 is TickModes, a read-only sequence of ValueDescription<AxisTickMode>. It
				// is the only property cast directly to AxisTickModeVariable that is not virtual.
				var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.AxisTickMode>>>
				{
					// With no Setter, a TickModes array in incoming JSON is not assigned back to
					// the object through this entry.
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable)obj).TickModes,
					Setter = null,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "TickModes",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable)
						.GetProperty("TickModes", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.AxisTickMode>>), global::System.Array.Empty<global::System.Type>(), null)
				};
				// The element converter for ValueDescription<AxisTickMode> is resolved through the
				// options, like every other type here.
				properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.ValueDescription<global::ZallaRen.Common.Enums.AxisTickMode>>>(options, info2);
				// The sequence itself is declared non-null, so with nullable annotations respected
				// a null TickModes fails to serialize.
				properties[2].IsGetNullable = false;
				// Entry 3 is Value, declared on PrimitiveVariable<AxisTickMode>. It is the only
				// AxisTickMode-typed member that JSON can write back.
				var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Enums.AxisTickMode>
				{
					// Both the getter and the setter are present, so Value round-trips. Whether
					// the enum appears as a number or as a string depends on the converters
					// registered in the options, because Converter is null.
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AxisTickMode>),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AxisTickMode>)obj).Value,
					Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AxisTickMode>)obj).Value = value,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "Value",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AxisTickMode>)
						.GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Enums.AxisTickMode), global::System.Array.Empty<global::System.Type>(), null)
				};
				// No nullability flags follow for this enum-typed entry.
				properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.AxisTickMode>(options, info3);
				// Entry 4 is Name, the first of nine entries declared on DocumentVariable. It is
				// read and written.
				var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name,
					Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name = value,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "Name",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)
						.GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				};
				// Name is settable, so it is checked for nulls in both directions below.
				properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
				// On output, a null Name fails when nullable annotations are respected.
				properties[4].IsGetNullable = false;
				// On input, a JSON null for Name is rejected under the same option instead of
				// being assigned.
				properties[4].IsSetNullable = false;
				// Entry 5 is Description, read and written, and treated like Name for nulls.
				var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description,
					Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description = value,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "Description",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)
						.GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				};
				// The string converter is resolved from the options, as for Name.
				properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
				// A null Description fails on output when nullable annotations are respected.
				properties[5].IsGetNullable = false;
				// A JSON null for Description is rejected on input under that option.
				properties[5].IsSetNullable = false;
				// Entry 6 is DescriptionOrName, which is output-only because it has no setter.
				// Incoming values for it are not applied through this entry.
				var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).DescriptionOrName,
					Setter = null,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "DescriptionOrName",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)
						.GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				};
				// The string converter is resolved the same way as for the other string entries.
				properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
				// Only the getter is flagged non-null, because there is no setter to flag.
				properties[6].IsGetNullable = false;
				// Entry 7 is Restriction, a settable VariableRestriction. Its converter is chosen
				// by the options, since none is given here.
				var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction,
					Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction = value,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "Restriction",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)
						.GetProperty("Restriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), global::System.Array.Empty<global::System.Type>(), null)
				};
				// The VariableRestriction converter is resolved against these options.
				properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info7);
				// Restriction must not be null when it is written out, under the
				// nullable-annotation option.
				properties[7].IsGetNullable = false;
				// A JSON null for Restriction is rejected when it is read, under the same option.
				properties[7].IsSetNullable = false;
				// Entry 8 is SupportsRestrictions, a read-only bool.
				var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).SupportsRestrictions,
					Setter = null,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "SupportsRestrictions",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)
						.GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
				};
				// As a bool, the value cannot be null, so no nullability flags are set.
				properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);
				// Entry 9 is Error, a read-only string.
				var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Error,
					Setter = null,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "Error",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)
						.GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				};
				// The string converter is resolved from the options.
				properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
				// Error is declared non-null for output. With nullable annotations respected, a
				// null Error fails to serialize rather than being written as null.
				properties[9].IsGetNullable = false;
				// Entry 10 is a second TypeName entry, this one with DocumentVariable as its
				// declaring type. Its getter is the same virtual DocumentVariable.TypeName read as
				// entry 0, so both yield the same string for one object.
				var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = true,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
					Setter = null,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "TypeName",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)
						.GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				};
				// The string converter is resolved from the options.
				properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
				// This TypeName entry is declared non-null on output, like entry 0.
				properties[10].IsGetNullable = false;
				// Entry 11 is BaseName, a virtual, read-only string read through DocumentVariable.
				var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = true,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
					Setter = null,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "BaseName",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)
						.GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				};
				// The string converter is resolved from the options.
				properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info11);
				// BaseName is declared non-null on output.
				properties[11].IsGetNullable = false;
				// Entry 12 is a second InstanceType entry, declared on DocumentVariable. It reads
				// the same virtual getter as entry 1.
				var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = true,
					DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
					Converter = null,
					Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
					Setter = null,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "InstanceType",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)
						.GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null)
				};
				// No nullability flags follow for this VariableType entry, matching entry 1.
				properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info12);
				// Entry 13 is ChannelId from ChannelIdPropertiesBase. That type name is not
				// namespace-qualified, so it resolves through the enclosing namespace and the
				// using directives above.
				var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
				{
					// ChannelId has a setter, so it is read and written.
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(ChannelIdPropertiesBase),
					Converter = null,
					Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
					Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
					IgnoreCondition = default,
					HasJsonInclude = default,
					IsExtensionData = default,
					NumberHandling = default,
					PropertyName = "ChannelId",
					JsonPropertyName = null,
					AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase)
						.GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				};
				// No nullability flags are set for ChannelId, so its default nullability stays in
				// place in both directions.
				properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info13);
				// Returns the array in index order. Nothing here sets an explicit property order,
				// so this order is the one the serializer works from.
				return properties;
			}
		}
}
