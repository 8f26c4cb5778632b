/*
 * Describes to System.Text.Json how to read and write ValueDescription objects wrapping the
 * AxisTickMode, ChartScaleMode and SyncScaleMode enums, as part of the
 * ReadOnlyCalculationResultContext resolver. Each public property lazily asks Options for its type
 * info. The options call back into a matching Create_ method. That method either takes a runtime
 * custom converter or builds object metadata from a parameterized constructor description, a
 * property list and a serialize handler. The serialize handlers write each object directly as
 * Value, Description and DescriptionWithHelpText. Nested values are handed to the enum type infos
 * and to DescriptionWithHelpTextSerializeHandler.
 */
#nullable enable annotations
#nullable disable warnings

// Suppress warnings about [Obsolete] member usage in generated code.
#pragma warning disable CS0612, CS0618

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Text.Json;
    using ZallaRen.Utilities.ValueDescription;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext
    {
        /// <summary>
        /// Defines the contract for serialization metadata for "ValueDescription{global::ZallaRen.Common.Enums.AxisTickMode}".
        /// </summary>
        private void ValueDescriptionAxisTickModeSerializeHandler(Utf8JsonWriter writer, ValueDescription<global::ZallaRen.Common.Enums.AxisTickMode>? value)
        {
            // A null wrapper becomes a JSON null literal rather than an empty object, and nothing
            // else is written for it.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Property order here matches the order of the property metadata, so this direct path
            // and the metadata path write the same JSON layout.
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            // The enum value goes through the AxisTickMode type info, so any enum converter or
            // naming set on that contract applies here too.
            JsonSerializer.Serialize(writer, value.Value, AxisTickMode);
            // If Description is null, Utf8JsonWriter.WriteString writes a JSON null for this
            // property instead of skipping it.
            writer.WriteString(PropName_Description, value.Description);
            writer.WritePropertyName(PropName_DescriptionWithHelpText);
            // The nested description object is written by its own handler, which continues on the
            // same writer inside this still-open object.
            DescriptionWithHelpTextSerializeHandler(writer, value.DescriptionWithHelpText);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the three constructor parameters in call order, so deserialization can collect
        /// JSON values into an argument array before building the object.
        /// </summary>
        private static JsonParameterInfoValues[] ValueDescriptionAxisTickModeCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                // Only this parameter has no default, so its HasDefaultValue and IsNullable are
                // false. The two string parameters fall back to null when the JSON has no value
                // for them.
                Name = "value",
                ParameterType = typeof(global::ZallaRen.Common.Enums.AxisTickMode),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "description",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },
            new()
            {
                Name = "helpText",
                ParameterType = typeof(string),
                Position = 2,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },
        };

        /// <summary>
        /// The JsonTypeInfo for ValueDescription{global::ZallaRen.Common.Enums.ChartScaleMode}.
        /// </summary>
        public JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>> ValueDescriptionChartScaleMode => _ValueDescriptionChartScaleMode ??= (JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>>)Options.GetTypeInfo(typeof(ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>));

        /// <summary>
        /// Runs when the options first need the ChartScaleMode wrapper contract, usually through
        /// the lazy ValueDescriptionChartScaleMode property above.
        /// </summary>
        private JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>> Create_ValueDescriptionChartScaleMode(JsonSerializerOptions options)
        {
            // A converter registered at runtime for this exact type takes priority, and the
            // metadata below is then never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>>(options, out JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>> jsonTypeInfo))
            {
                // ObjectCreator stays null because deserialization must go through the
                // three-argument constructor. The creator lambda casts args[0] to the enum and
                // args[1] and args[2] to string, by the positions in
                // ValueDescriptionChartScaleModeCtorParamInit.
                JsonObjectInfoValues<ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>((global::ZallaRen.Common.Enums.ChartScaleMode)args[0],(string)args[1],(string)args[2]),
                    PropertyMetadataInitializer = _ => ValueDescriptionChartScaleModePropInit(options),
                    ConstructorParameterMetadataInitializer = ValueDescriptionChartScaleModeCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, new global::System.Type[] { typeof(global::ZallaRen.Common.Enums.ChartScaleMode), typeof(string), typeof(string) }, modifiers: null),
                    SerializeHandler = ValueDescriptionChartScaleModeSerializeHandler
                };

                // The property initializer is stored as a delegate, so
                // ValueDescriptionChartScaleModePropInit runs only when the serializer first asks
                // for the property list.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // With no type-level number handling, the setting on the options applies to the
                // numeric members of this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both the custom-converter result and the built metadata, so the
            // returned contract is always tied to this resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds the three property contracts in the same order the serialize handler writes them.
        /// </summary>
        private static JsonPropertyInfo[] ValueDescriptionChartScaleModePropInit(JsonSerializerOptions options)
        {
            // The size must match the count of infoN blocks below. Each slot is filled once, by
            // index 0 to 2.
            var properties = new JsonPropertyInfo[3];

            var info0 = new JsonPropertyInfoValues<global::ZallaRen.Common.Enums.ChartScaleMode>
            {
                // Value has a getter but no setter, so on read it can only arrive through
                // constructor argument 0.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>),
                Converter = null,
                Getter = static obj => ((ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>)obj).Value,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>).GetProperty("Value", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(global::ZallaRen.Common.Enums.ChartScaleMode), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            // Value keeps the default nullability flags, since an enum can never hold null.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Description has both getter and setter, so it can be written from the constructor or
            // assigned after construction.
            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>),
                Converter = null,
                Getter = static obj => ((ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>)obj).Description,
                Setter = static (obj, value) => ((ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>)obj).Description = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>).GetProperty("Description", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Marking get and set as non-nullable lets the serializer reject a null Description,
            // but only when the options are set to respect nullable annotations. Otherwise these
            // flags change nothing.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // The nested object type has no converter set here, so its contract is resolved
            // through the options like any other type.
            var info2 = new JsonPropertyInfoValues<DescriptionWithHelpText>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>),
                Converter = null,
                Getter = static obj => ((ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>)obj).DescriptionWithHelpText,
                Setter = static (obj, value) => ((ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>)obj).DescriptionWithHelpText = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DescriptionWithHelpText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>).GetProperty("DescriptionWithHelpText", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(DescriptionWithHelpText), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Same non-null rule as Description, applied to the nested description object on both
            // write and read.
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            // The returned array becomes the property list of the ChartScaleMode wrapper contract.
            return properties;
        }

        /// <summary>
        /// Defines the contract for serialization metadata for "ValueDescription{global::ZallaRen.Common.Enums.ChartScaleMode}".
        /// </summary>
        private void ValueDescriptionChartScaleModeSerializeHandler(Utf8JsonWriter writer, ValueDescription<global::ZallaRen.Common.Enums.ChartScaleMode>? value)
        {
            // Same null handling as the AxisTickMode handler: a null wrapper writes only a null
            // literal.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            // The enum is serialized through the ChartScaleMode type info of this resolver, not
            // through a reflection lookup.
            JsonSerializer.Serialize(writer, value.Value, ChartScaleMode);
            writer.WriteString(PropName_Description, value.Description);
            writer.WritePropertyName(PropName_DescriptionWithHelpText);
            // Both handlers reuse the same nested handler, so DescriptionWithHelpText appears
            // identically under every enum wrapper.
            DescriptionWithHelpTextSerializeHandler(writer, value.DescriptionWithHelpText);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Mirrors the AxisTickMode parameter list with only the enum type changed. For example,
        /// JSON that gives only the enum value yields the arguments enum, null, null.
        /// </summary>
        private static JsonParameterInfoValues[] ValueDescriptionChartScaleModeCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                // Position 0 must line up with args[0] in the creator lambda of
                // Create_ValueDescriptionChartScaleMode.
                Name = "value",
                ParameterType = typeof(global::ZallaRen.Common.Enums.ChartScaleMode),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "description",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },
            new()
            {
                Name = "helpText",
                ParameterType = typeof(string),
                Position = 2,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },
        };

        /// <summary>
        /// The JsonTypeInfo for ValueDescription{global::ZallaRen.Common.Enums.SyncScaleMode}.
        /// </summary>
        public JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>> ValueDescriptionSyncScaleMode => _ValueDescriptionSyncScaleMode ??= (JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>>)Options.GetTypeInfo(typeof(ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>));

        /// <summary>
        /// Same build steps as the ChartScaleMode version, with SyncScaleMode in every type
        /// argument, cast and constructor lookup.
        /// </summary>
        private JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>> Create_ValueDescriptionSyncScaleMode(JsonSerializerOptions options)
        {
            // Again, a runtime custom converter for this wrapper type bypasses the object metadata
            // entirely.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>>(options, out JsonTypeInfo<ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>> jsonTypeInfo))
            {
                // The constructor lookup searches public and non-public instance constructors with
                // the exact signature (SyncScaleMode, string, string) to supply attributes for the
                // parameters.
                JsonObjectInfoValues<ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>((global::ZallaRen.Common.Enums.SyncScaleMode)args[0],(string)args[1],(string)args[2]),
                    PropertyMetadataInitializer = _ => ValueDescriptionSyncScaleModePropInit(options),
                    ConstructorParameterMetadataInitializer = ValueDescriptionSyncScaleModeCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(ValueDescription<global::ZallaRen.Common.Enums.SyncScaleMode>).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, new global::System.Type[] { typeof(global::ZallaRen.Common.Enums.SyncScaleMode), typeof(string), typeof(string) }, modifiers: null),
                    SerializeHandler = ValueDescriptionSyncScaleModeSerializeHandler
                };

                // This wires ValueDescriptionSyncScaleModePropInit,
                // ValueDescriptionSyncScaleModeCtorParamInit and
                // ValueDescriptionSyncScaleModeSerializeHandler into the contract, and they must
                // describe the same constructor and properties.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Binding the contract to this resolver makes the options treat it as coming from this
            // context when it is combined with other resolvers.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
