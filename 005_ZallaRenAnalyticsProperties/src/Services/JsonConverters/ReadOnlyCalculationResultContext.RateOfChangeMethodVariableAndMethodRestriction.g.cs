namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Nodes;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Services.JsonConverters;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;
    
    /// <summary>
    /// Source generated context.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void RateOfChangeMethodRestrictionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodRestriction? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(ReadOnlyCalculationResultContext.PropName_Entries);
            this.ObservableNestedItemsEnumEntryRateOfChangeMethodSerializeHandler(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>)value).Entries);
            writer.WriteBoolean(ReadOnlyCalculationResultContext.PropName_Enabled, ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)value).Enabled);
            writer.WriteEndObject();
        }
    
        /// <summary>
        /// Gets the JsonTypeInfo for global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable> RateOfChangeMethodVariable => this._RateOfChangeMethodVariable ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable> Create_RateOfChangeMethodVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => RateOfChangeMethodVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = RateOfChangeMethodVariableSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
