/*
 * Serializes list variables and resolves JSON metadata for marker size variables. It is one part
 * of a context whose other parts supply the property-name constants and the VariableType and
 * VariableRestriction metadata. ListVariableSerializeHandler writes a ListVariable straight to a
 * Utf8JsonWriter. The MarkerSizeVariable property resolves its metadata once through Options and
 * caches it. Create_MarkerSizeVariable builds that metadata from the object creator, the property
 * initializer and the serialize handler.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using BarChartPresentationSettings = ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Time chart strongly-typed properties
// Pie chart strongly-typed properties
// Bar chart strongly-typed properties
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Backing cache for the MarkerSizeVariable property, null until that property is first read.
    /// </summary>
    private JsonTypeInfo<MarkerSizeVariable>? _MarkerSizeVariable;

    /// <summary>
    /// A null value becomes a JSON null rather than an empty object. Otherwise the properties are
    /// written in a fixed order, starting with Value.
    /// </summary>
    private void ListVariableSerializeHandler(Utf8JsonWriter writer, ListVariable? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        writer.WriteString(PropName_Value, value.Value);
        writer.WriteString(PropName_TypeName, value.TypeName);
        writer.WriteString(PropName_BaseName, value.BaseName);
        writer.WritePropertyName(PropName_InstanceType);
        // The property name is written first because Serialize writes only a value, and the
        // VariableType metadata decides that value's form.
        JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
        writer.WriteString(PropName_Name, value.Name);
        writer.WriteString(PropName_Description, value.Description);
        writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
        writer.WritePropertyName(PropName_Restriction);
        // Restriction is written through the VariableRestriction metadata.
        JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
        writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
        writer.WriteString(PropName_Error, value.Error);
        writer.WriteString(PropName_ChannelId, value.ChannelId);
        writer.WriteEndObject();
    }

    /// <summary>
    /// The first read goes through Options.GetTypeInfo, and later reads return the cached instance.
    /// </summary>
    public JsonTypeInfo<MarkerSizeVariable> MarkerSizeVariable => _MarkerSizeVariable ??= (JsonTypeInfo<MarkerSizeVariable>)Options.GetTypeInfo(typeof(MarkerSizeVariable));

    private JsonTypeInfo<MarkerSizeVariable> Create_MarkerSizeVariable(JsonSerializerOptions options)
    {
        // When the options hold a runtime custom converter for MarkerSizeVariable, its metadata is
        // used and the object metadata below is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<MarkerSizeVariable>(options, out JsonTypeInfo<MarkerSizeVariable> jsonTypeInfo))
        {
            JsonObjectInfoValues<MarkerSizeVariable> objectInfo = new JsonObjectInfoValues<MarkerSizeVariable>
            {
                ObjectCreator = static () => new MarkerSizeVariable(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => MarkerSizeVariablePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(MarkerSizeVariable).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                SerializeHandler = MarkerSizeVariableSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<MarkerSizeVariable>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // This runs on both paths, so the metadata always records this context as its resolver.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
