/*
 * Supplies System.Text.Json metadata for SeasonalAdjustmentMethodVariable inside
 * ReadOnlyCalculationResultContext. The public property resolves the type info through Options and
 * caches it. Create_SeasonalAdjustmentMethodVariable builds that info: it uses a custom converter
 * registered in the options if there is one, and otherwise describes the type by its parameterless
 * constructor, its property initializer and its serialize handler.
 */
#pragma warning disable CS0105
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common.Translations;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using DocumentVariable = ZallaRen.AnalyticsProperties.Analyses.DocumentVariable;
using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// A code-generated <see cref="JsonSerializerContext" />.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Cache for the property below; it stays null until first access, and later reads return
        /// the same instance.
        /// </summary>
        private JsonTypeInfo<SeasonalAdjustmentMethodVariable>? _SeasonalAdjustmentMethodVariable;
        /// <summary>Defines a <see cref="JsonTypeInfo" /> for <see cref="SeasonalAdjustmentMethodVariable" />.</summary> 
        public JsonTypeInfo<SeasonalAdjustmentMethodVariable> SeasonalAdjustmentMethodVariable => _SeasonalAdjustmentMethodVariable ?? (_SeasonalAdjustmentMethodVariable = (JsonTypeInfo<SeasonalAdjustmentMethodVariable>)Options.GetTypeInfo(typeof(SeasonalAdjustmentMethodVariable)));

        /// <summary>
        /// Takes options so that converter lookup and property metadata follow the caller's
        /// serializer settings.
        /// </summary>
        private JsonTypeInfo<SeasonalAdjustmentMethodVariable> Create_SeasonalAdjustmentMethodVariable(JsonSerializerOptions options)
        {
            // If the options carry a custom converter for this type, its type info wins and all
            // object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<SeasonalAdjustmentMethodVariable>(options, out JsonTypeInfo<SeasonalAdjustmentMethodVariable> jsonTypeInfo))
            {
                // Deserialization builds instances only through the parameterless constructor, so
                // both constructor-parameter hooks are null.
                JsonObjectInfoValues<SeasonalAdjustmentMethodVariable> objectInfo = new()
                {
                    ObjectCreator = static () => new Analyses.SeasonalAdjustmentMethodVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SeasonalAdjustmentMethodVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(SeasonalAdjustmentMethodVariable).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, Array.Empty<Type>(), modifiers: null),
                    SerializeHandler = SeasonalAdjustmentMethodVariableSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SeasonalAdjustmentMethodVariable>(options, objectInfo);
                // Null means the type sets no number handling of its own, so the options' number
                // handling applies.
                jsonTypeInfo.NumberHandling = null;
            }
            // Runs on both branches, so converter-based info is also marked as coming from this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
