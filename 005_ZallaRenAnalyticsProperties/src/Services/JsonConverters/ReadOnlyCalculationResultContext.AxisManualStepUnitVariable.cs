/*
 * Builds the System.Text.Json property metadata for AxisManualStepUnitVariable, so the serializer
 * reads and writes each member through typed lambdas rather than discovering them at run time. A
 * single static method fills a fixed array of fourteen JsonPropertyInfo entries, each made in two
 * steps. First a JsonPropertyInfoValues<T> record names the property, its declaring type, its
 * getter and optional setter, and a lazy attribute lookup. Then
 * JsonMetadataServices.CreatePropertyInfo binds that record to the supplied options. Entries run
 * from AxisManualStepUnitVariable through PrimitiveVariable<TimeAxisManualStepUnit> and
 * DocumentVariable down to ChannelIdPropertiesBase, and nullability flags set after creation mark
 * which string and reference members are annotated non-null.
 */
#nullable enable
#pragma warning disable CS8602 // Dereference of a possibly null reference.
#pragma warning disable CS8603 // Possible null reference return.
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Takes the options the context works with and returns the full property list for
        /// AxisManualStepUnitVariable, built fresh on every call with nothing cached here. Any
        /// member left out of this array is neither written nor read by the serializer when it uses
        /// this metadata.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] AxisManualStepUnitVariablePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length must match the entries assigned below, indices 0 through 13. Adding a
            // fifteenth entry without raising it throws IndexOutOfRangeException, and raising it
            // without adding one leaves a null slot in the returned array.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[14];

            // TypeName as declared on AxisManualStepUnitVariable has no setter, so it is written
            // on output but reading JSON cannot assign it. The same name returns at index 10 with
            // DocumentVariable as the declaring type, and both entries are flagged virtual. The
            // getter casts to DocumentVariable, and by virtual dispatch that still returns the
            // most derived implementation.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // Converter, IgnoreCondition, NumberHandling and JsonPropertyName are all left
                // null. The converter, ignore rule and number handling therefore come from the
                // options passed in, and the JSON key is PropertyName run through any naming
                // policy those options carry.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // The AttributeProviderFactory is a lambda, so its reflection lookup runs only when
            // attributes are asked for. It searches public and non-public instance properties by
            // name, return type and an empty index-parameter list, and yields null if nothing
            // matches.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // False records that the getter is annotated as never returning null. When the options
            // respect nullable annotations, a null returned here makes serialization fail instead
            // of writing a JSON null.
            properties[0].IsGetNullable = false;

            // InstanceType as declared on AxisManualStepUnitVariable is read through
            // DocumentVariable in the same way as TypeName and likewise has no setter. Its
            // DocumentVariable counterpart sits at index 12.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null),
            };
            // No nullability flag follows this entry, unlike the string entries around it.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info1);

            // ManualStepUnits is a sequence of ValueDescription<TimeAxisManualStepUnit> and is
            // neither virtual nor settable. Its elements are written with whatever converter the
            // options resolve for that declared sequence type.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable)obj).ManualStepUnits,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ManualStepUnits",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable).GetProperty("ManualStepUnits", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>), global::System.Array.Empty<global::System.Type>(), null),
            };
            // With no setter, deserialization has no way to assign a new sequence to this
            // property.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.IEnumerable<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>>>(options, info2);
            // The getter is annotated non-null, so when annotations are respected the property
            // must hold a sequence rather than null at serialization time.
            properties[2].IsGetNullable = false;

            // Value is the one entry whose declaring type is the closed generic
            // PrimitiveVariable<TimeAxisManualStepUnit>. It is also the first entry with a setter,
            // so its getter and setter both cast the object to that generic type. This makes it
            // the variable's own payload that JSON can both read and assign.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>).GetProperty("Value", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.Common.Enums.TimeAxisManualStepUnit), global::System.Array.Empty<global::System.Type>(), null),
            };
            // No nullability flags are set for Value, so only its converter from the options
            // decides how a TimeAxisManualStepUnit is written and read.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.TimeAxisManualStepUnit>(options, info3);

            // Name is a read-write string on DocumentVariable. It and Description at index 5 are
            // the only strings here whose getter and setter are both marked non-null.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            // The getter of Name is annotated as never returning null.
            properties[4].IsGetNullable = false;
            // With annotations respected, a JSON null for Name is rejected while reading instead
            // of being assigned through the setter.
            properties[4].IsSetNullable = false;

            // Description is read-write like Name and carries the same two non-null flags below.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            // Non-null on output under respected annotations.
            properties[5].IsGetNullable = false;
            // Non-null on input, so a JSON null for Description fails deserialization when
            // annotations are respected.
            properties[5].IsSetNullable = false;

            // DescriptionOrName has no setter. It appears in the output next to Name and
            // Description, but any value present for it in incoming JSON cannot be assigned.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
            // Only the getter flag is set, because with no setter there is nothing to mark on the
            // input side.
            properties[6].IsGetNullable = false;

            // Restriction is a read-write VariableRestriction. How its contents are written and
            // read is decided by the type information the options resolve for VariableRestriction,
            // not by this entry.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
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
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info7);
            // The getter must not return null when annotations are respected.
            properties[7].IsGetNullable = false;
            // A JSON null for Restriction is refused rather than assigned when annotations are
            // respected.
            properties[7].IsSetNullable = false;

            // SupportsRestrictions is a read-only bool. It is written on output, and any incoming
            // value for it is left unassigned.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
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
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

            // Error is a read-only string from DocumentVariable, so it is written on output but
            // cannot be set from JSON.
            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
            // Marking the getter non-null means that, with annotations respected, Error must hold
            // a string whenever the variable is serialized.
            properties[9].IsGetNullable = false;

            // This is TypeName again, now with DocumentVariable as its declaring type. Its getter
            // lambda is identical to index 0, so both entries read the same virtual property on
            // the same instance.
            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
            // Same non-null getter rule as index 0.
            properties[10].IsGetNullable = false;

            // BaseName is a virtual read-only string on DocumentVariable, written on output and
            // never assigned on input.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info11);
            // The getter is annotated non-null, matching the other read-only strings.
            properties[11].IsGetNullable = false;

            // InstanceType again, this time declared on DocumentVariable, pairing with index 1 by
            // name and getter.
            var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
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
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info12);

            // ChannelId comes from ChannelIdPropertiesBase, the last declaring type in the list.
            // It is read-write through a cast to that base type.
            var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
            // Neither IsGetNullable nor IsSetNullable is assigned here. ChannelId therefore keeps
            // the default nullability for a string, and a null is accepted both when writing and
            // when reading.
            properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info13);

            // Returns the filled array to the caller; this method keeps no reference to it.
            return properties;
        }
    }
}
#pragma warning restore CS8602 // Dereference of a possibly null reference.
#pragma warning restore CS8603 // Possible null reference return.
