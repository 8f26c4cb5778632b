/*
 * Supplies System.Text.Json metadata and direct writers for ValueDescription over two time-axis
 * enums and for ActivatableVariable, as part of a resolver context. Each public type-info property
 * fetches its metadata from Options once and caches it. The Create_ methods build that metadata:
 * they either take a runtime custom converter from the options, or assemble object info from a
 * constructor-parameter table, a property table and a serialize handler. The serialize handlers
 * write Value, Description and DescriptionWithHelpText in that order and pass nested values to
 * other members of the same context. Reading a ValueDescription goes through its three-argument
 * constructor, and the positions in the parameter table decide the argument order.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System.Text.Json;
    using ZallaRen.Utilities.ValueDescription;
    using System;
    using System.Reflection;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.Common.Enums;
    using ZallaRen.Common;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common.Translations;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes a ValueDescription&lt;TimeAxisManualStepUnit&gt; straight to the writer as one
        /// JSON object, using the shared PropName_ keys so every ValueDescription variant has the
        /// same shape.
        /// </summary>
        private void ValueDescriptionTimeAxisManualStepUnitSerializeHandler(Utf8JsonWriter writer, ValueDescription<TimeAxisManualStepUnit>? value)
        {
            // A null instance becomes a JSON null literal, not an empty object, and nothing else
            // is written for it.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Value);
            // The enum goes through the TimeAxisManualStepUnit type info rather than a fixed
            // format, so it follows whatever converter that metadata resolves to for this
            // context's options.
            JsonSerializer.Serialize(writer, (global::ZallaRen.Common.Enums.TimeAxisManualStepUnit)value.Value!, TimeAxisManualStepUnit);

            // The cast and the null-forgiving operator only satisfy the type checker and add no
            // runtime check on Description.
            writer.WriteString(PropName_Description, (string)value.Description!);

            writer.WritePropertyName(PropName_DescriptionWithHelpText);
            // The nested object is handed to the context's own DescriptionWithHelpText writer, so
            // it serializes the same way wherever that type appears.
            DescriptionWithHelpTextSerializeHandler(writer, value.DescriptionWithHelpText);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the three constructor parameters of
        /// ValueDescription&lt;TimeAxisManualStepUnit&gt;. Position gives the index in the argument
        /// array the creator delegate reads. Only "value" lacks a default, and "description" and
        /// "helpText" fall back to null when they are absent from the JSON.
        /// </summary>
        private static JsonParameterInfoValues[] ValueDescriptionTimeAxisManualStepUnitCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = @"value",
                ParameterType = typeof(global::ZallaRen.Common.Enums.TimeAxisManualStepUnit),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },

            new()
            {
                Name = @"description",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },

            new()
            {
                Name = @"helpText",
                ParameterType = typeof(string),
                Position = 2,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },
        };

        /// <summary>
        /// Caches the first lookup. The lookup resolves through this context's resolver and ends in
        /// Create_ValueDescriptionTimeAxisMinimumDetail, so the cast matches the type that was
        /// requested.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>> ValueDescriptionTimeAxisMinimumDetail
        {
            get => _ValueDescriptionTimeAxisMinimumDetail ??= (JsonTypeInfo<ValueDescription<TimeAxisMinimumDetail>>)Options.GetTypeInfo(typeof(ValueDescription<TimeAxisMinimumDetail>));
        }

        private JsonTypeInfo<ValueDescription<TimeAxisMinimumDetail>> Create_ValueDescriptionTimeAxisMinimumDetail(JsonSerializerOptions options)
        {
            // If the options hold a custom converter for this type at runtime, its type info is
            // used and none of the object metadata below is built. OriginatingResolver is still
            // set afterwards in either case.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>(options, out JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>> jsonTypeInfo))
            {
                JsonObjectInfoValues<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>> objectInfo = new JsonObjectInfoValues<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>
                {
                    // There is no parameterless creator, so deserialization must call the
                    // three-argument constructor. args[0], args[1] and args[2] line up with
                    // Positions 0, 1 and 2 in ValueDescriptionTimeAxisMinimumDetailCtorParamInit.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>((global::ZallaRen.Common.Enums.TimeAxisMinimumDetail)args[0], (string)args[1], (string)args[2]),
                    PropertyMetadataInitializer = _ => ValueDescriptionTimeAxisMinimumDetailPropInit(options),
                    ConstructorParameterMetadataInitializer = ValueDescriptionTimeAxisMinimumDetailCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[]{typeof(global::ZallaRen.Common.Enums.TimeAxisMinimumDetail), typeof(string), typeof(string), }, null),
                    SerializeHandler = ValueDescriptionTimeAxisMinimumDetailSerializeHandler,
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>>(options, objectInfo);
                // A null NumberHandling leaves number handling to whatever the options specify
                // instead of overriding it for this type.
                jsonTypeInfo.NumberHandling = null;
            }
            // Records this context as the resolver that produced the metadata, whichever branch
            // supplied it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] ValueDescriptionTimeAxisMinimumDetailPropInit(JsonSerializerOptions options)
        {
            // Three slots, filled in the order Value, Description and DescriptionWithHelpText,
            // which matches the write order in the serialize handler.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[3];

            // Value has a getter but no setter, so when reading JSON it can only be supplied
            // through the constructor's "value" argument.
            var info0 = new JsonPropertyInfoValues<TimeAxisMinimumDetail>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ValueDescription<TimeAxisMinimumDetail>),
                Converter = null,
                Getter = static obj => ((ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>)obj).Value,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>).GetProperty("Value",  BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Enums.TimeAxisMinimumDetail), Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ValueDescription<TimeAxisMinimumDetail>),
                Converter = null,
                Getter = static obj => ((ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>)obj).Description,
                Setter = static (obj, value) => ((ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>)obj).Description = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>).GetProperty("Description",  BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Description is marked as not nullable for both reading and writing. Whether a null
            // is then rejected depends on the nullable-annotation setting in the options.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2 = new JsonPropertyInfoValues<DescriptionWithHelpText>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ValueDescription<TimeAxisMinimumDetail>),
                Converter = null,
                Getter = static obj => ((ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>)obj).DescriptionWithHelpText,
                Setter = static (obj, value) => ((ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>)obj).DescriptionWithHelpText = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DescriptionWithHelpText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.Common.Enums.TimeAxisMinimumDetail>).GetProperty("DescriptionWithHelpText",  BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(DescriptionWithHelpText), Array.Empty<Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // DescriptionWithHelpText gets the same non-nullable marking as Description. Unlike
            // Value, it also has a setter, so it can be assigned after construction.
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Same layout as the TimeAxisManualStepUnit writer: null becomes JSON null, and otherwise
        /// Value, Description and DescriptionWithHelpText are written under the shared PropName_
        /// keys.
        /// </summary>
        private void ValueDescriptionTimeAxisMinimumDetailSerializeHandler(Utf8JsonWriter writer, ValueDescription<TimeAxisMinimumDetail>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Value);
            // The enum is written through the TimeAxisMinimumDetail type info, so it follows that
            // metadata's converter rather than a fixed format.
            JsonSerializer.Serialize(writer, (global::ZallaRen.Common.Enums.TimeAxisMinimumDetail)value.Value!, TimeAxisMinimumDetail);

            writer.WriteString(PropName_Description, (string)value.Description!);

            writer.WritePropertyName(PropName_DescriptionWithHelpText);
            DescriptionWithHelpTextSerializeHandler(writer, value.DescriptionWithHelpText);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Constructor-parameter table for the TimeAxisMinimumDetail variant. Its positions feed
        /// the args indexes used by the creator in Create_ValueDescriptionTimeAxisMinimumDetail.
        /// </summary>
        private static JsonParameterInfoValues[] ValueDescriptionTimeAxisMinimumDetailCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = @"value",
                ParameterType = typeof(global::ZallaRen.Common.Enums.TimeAxisMinimumDetail),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },

            new()
            {
                Name = @"description",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },

            new()
            {
                Name = @"helpText",
                ParameterType = typeof(string),
                Position = 2,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },
        };

        /// <summary>
        /// Cached on first access in the same way as the ValueDescription properties, and resolved
        /// through Create_ActivatableVariable.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable> ActivatableVariable
        {
            get => _ActivatableVariable ??= (JsonTypeInfo<ActivatableVariable>)Options.GetTypeInfo(typeof(ActivatableVariable));
        }

        /// <summary>
        /// Unlike the ValueDescription types, ActivatableVariable is built with its parameterless
        /// constructor and then filled through property setters, so it has no constructor-parameter
        /// table.
        /// </summary>
        private JsonTypeInfo<ActivatableVariable> Create_ActivatableVariable(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ActivatableVariable>(options, out JsonTypeInfo<ActivatableVariable> jsonTypeInfo))
            {
                JsonObjectInfoValues<ActivatableVariable> objectInfo = new JsonObjectInfoValues<ActivatableVariable>
                {
                    ObjectCreator = static () => new ActivatableVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ActivatableVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ActivatableVariable).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null),
                    SerializeHandler = ActivatableVariableSerializeHandler,
                };
                // Metadata is created only when no runtime custom converter was found for
                // ActivatableVariable.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ActivatableVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            // As in the other Create_ methods, this context is recorded as the resolver on both
            // paths before the type info is returned.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
