#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used
#pragma warning disable CS8714 // Nullability of type argument doesn't match constraint

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Buffers;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>? _IsReversed;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>? _LagVariable;
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction> VariableRestriction { get; }

        private void IntegerVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WriteString(PropName_BaseName, value.BaseName);
            writer.WritePropertyName(PropName_InstanceType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
            writer.WriteNumber(PropName_Value, value.Value);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_ChannelId, value.ChannelId);
            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed> IsReversed
        {
            get => _IsReversed ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.IsReversed));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed> Create_IsReversed(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable> LagVariable
        {
            get => _LagVariable ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LagVariable));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable> Create_LagVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.LagVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => LagVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.LagVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = LagVariableSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
