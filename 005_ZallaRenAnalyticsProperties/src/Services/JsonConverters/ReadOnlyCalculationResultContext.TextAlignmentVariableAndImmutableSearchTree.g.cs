using ZallaRen.Common;
#nullable enable annotations

#pragma warning disable CS0162, CS0219, CS1591, SYSLIB1104

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Collections;
    using global::ZallaRen.Common.Translations;
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using global::ZallaRen.AnalyticsProperties.Analyses.Common;
    using global::ZallaRen.AnalyticsProperties.Variables;

    /// <summary>
    /// Source generated JsonSerializerContext.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private void TextAlignmentVariableSerializeHandler(Utf8JsonWriter writer, TextAlignmentVariable? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
            writer.WritePropertyName(PropName_Value);
            JsonSerializer.Serialize(writer, value.Value, TextAlignment);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_BaseName, value.BaseName);
            writer.WriteString(PropName_ChannelId, value.ChannelId);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for
        /// a given type
        /// </summary>
        public JsonTypeInfo<ImmutableSearchTree<string, object>> ImmutableSearchTreeStringObject
        {
            get => _ImmutableSearchTreeStringObject ??= (JsonTypeInfo<ImmutableSearchTree<string, object>>)Options.GetTypeInfo(typeof(ImmutableSearchTree<string, object>));
        }

        private JsonTypeInfo<ImmutableSearchTree<string, object>> Create_ImmutableSearchTreeStringObject(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ImmutableSearchTree<string, object>>(options, out JsonTypeInfo<ImmutableSearchTree<string, object>> jsonTypeInfo))
            {
                JsonObjectInfoValues<ImmutableSearchTree<string, object>> objectInfo = new JsonObjectInfoValues<ImmutableSearchTree<string, object>>()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ImmutableSearchTreeStringObjectPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = null,
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ImmutableSearchTree<string, object>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0162, CS0219, CS1591, SYSLIB1104
#nullable restore
