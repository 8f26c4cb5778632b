/*
 * Supplies System.Text.Json handling for two types within a serializer context. A
 * RateOfChangeModeVariable is written by hand into one JSON object, and its nested values are
 * passed back to the serializer with this context's own type infos. ReadOnlyCalculationResult gets
 * a type info that is looked up once through Options and then cached. Its metadata rebuilds
 * instances through an eleven-argument constructor.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;

    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes a null JSON value for a null input. Otherwise it writes one object whose property
        /// order is fixed by the sequence below. Members are read through casts to the base types
        /// that declare them: DocumentVariable, PrimitiveVariable&lt;RateOfChangeMode&gt; and
        /// ChannelIdPropertiesBase.
        /// </summary>
        private void RateOfChangeModeVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeVariable value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // When a string member is null, WriteString emits a JSON null for it rather than
            // skipping the property.
            writer.WriteString(PropName_TypeName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            // The InstanceType, Value and Restriction values go through JsonSerializer with the
            // matching context type info. Any converter or handler registered for those types
            // therefore applies to them here as well.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).InstanceType, VariableType);
            writer.WritePropertyName(PropName_Value);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)value).Value, RateOfChangeMode);
            writer.WriteString(PropName_Name, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Name);
            writer.WriteString(PropName_Description, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Description);
            writer.WriteString(PropName_DescriptionOrName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Restriction, VariableRestriction);
            // SupportsRestrictions is written as a JSON boolean, unlike the neighbouring members,
            // which are written as strings.
            writer.WriteBoolean(PropName_SupportsRestrictions, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).SupportsRestrictions);
            writer.WriteString(PropName_Error, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Error);
            writer.WriteString(PropName_BaseName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).BaseName);
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);

            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks Options to resolve the type info and stores it in the backing field.
        /// Later reads return the stored instance without resolving again.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult> ReadOnlyCalculationResult
        {
            get => this._ReadOnlyCalculationResult ?? (this._ReadOnlyCalculationResult = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult)));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult> Create_ReadOnlyCalculationResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options supply a runtime custom converter for this type, its type info is
            // used as it is, and none of the object metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult> jsonTypeInfo))
            {
                // ObjectCreator is null, so deserialization has no parameterless path and must go
                // through the parameterized creator. The creator casts the argument slots 0 to 10
                // to the constructor's parameter types, so their order must match the constructor
                // signature. For example, slot 1 is the Guid and slots 3 and 4 are the two
                // ReadOnlyCalculationResultGroup values.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult((bool)args[0], (global::System.Guid)args[1], (global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings)args[2], (global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup)args[3], (global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup)args[4], (global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult)args[5], (global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>)args[6], (bool)args[7], (bool)args[8], (bool)args[9], (global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>)args[10]),
                    PropertyMetadataInitializer = _ => ReadOnlyCalculationResultPropInit(options),
                    ConstructorParameterMetadataInitializer = ReadOnlyCalculationResultCtorParamInit,
                    ConstructorAttributeProviderFactory = static () =>
                    {
                        // Reflection finds the constructor by its exact parameter type list,
                        // including non-public constructors, so this array must stay in step with
                        // the casts in the creator. If no constructor matches, GetConstructor
                        // returns null.
                        return typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, new global::System.Type[] { typeof(bool), typeof(global::System.Guid), typeof(global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings), typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup), typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup), typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult), typeof(global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>), typeof(bool), typeof(bool), typeof(bool), typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>) }, modifiers: null);
                    },
                    SerializeHandler = null
                };

                // SerializeHandler is null, so writing this type relies on the property metadata
                // from ReadOnlyCalculationResultPropInit instead of a direct write routine.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult>(options, objectInfo);
                // A null NumberHandling leaves number handling for this type to the options-wide
                // setting.
                jsonTypeInfo.NumberHandling = null;
            }

            // Both the converter path and the built path record this context as the resolver that
            // produced the type info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
