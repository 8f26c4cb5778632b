#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used
#pragma warning disable CS8597 // Value to be thrown may be null

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void TimeChartMagnitudeNamePropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_SeptillionthName, value.SeptillionthName);
            writer.WriteString(PropName_SextillionthName, value.SextillionthName);
            writer.WriteString(PropName_QuintillionthName, value.QuintillionthName);
            writer.WriteString(PropName_QuadrillionthName, value.QuadrillionthName);
            writer.WriteString(PropName_TrillionthName, value.TrillionthName);
            writer.WriteString(PropName_BillionthName, value.BillionthName);
            writer.WriteString(PropName_MillionthName, value.MillionthName);
            writer.WriteString(PropName_ThousandthName, value.ThousandthName);
            writer.WriteString(PropName_ThousandName, value.ThousandName);
            writer.WriteString(PropName_MillionName, value.MillionName);
            writer.WriteString(PropName_BillionName, value.BillionName);
            writer.WriteString(PropName_TrillionName, value.TrillionName);
            writer.WriteString(PropName_QuadrillionName, value.QuadrillionName);
            writer.WriteString(PropName_QuintillionName, value.QuintillionName);
            writer.WriteString(PropName_SextillionName, value.SextillionName);
            writer.WriteString(PropName_SeptillionName, value.SeptillionName);
            writer.WriteString(PropName_ActualSeptillionthName, value.ActualSeptillionthName);
            writer.WriteString(PropName_ActualSextillionthName, value.ActualSextillionthName);
            writer.WriteString(PropName_ActualQuintillionthName, value.ActualQuintillionthName);
            writer.WriteString(PropName_ActualQuadrillionthName, value.ActualQuadrillionthName);
            writer.WriteString(PropName_ActualTrillionthName, value.ActualTrillionthName);
            writer.WriteString(PropName_ActualBillionthName, value.ActualBillionthName);
            writer.WriteString(PropName_ActualMillionthName, value.ActualMillionthName);
            writer.WriteString(PropName_ActualThousandthName, value.ActualThousandthName);
            writer.WriteString(PropName_ActualThousandName, value.ActualThousandName);
            writer.WriteString(PropName_ActualMillionName, value.ActualMillionName);
            writer.WriteString(PropName_ActualBillionName, value.ActualBillionName);
            writer.WriteString(PropName_ActualTrillionName, value.ActualTrillionName);
            writer.WriteString(PropName_ActualQuadrillionName, value.ActualQuadrillionName);
            writer.WriteString(PropName_ActualQuintillionName, value.ActualQuintillionName);
            writer.WriteString(PropName_ActualSextillionName, value.ActualSextillionName);
            writer.WriteString(PropName_ActualSeptillionName, value.ActualSeptillionName);
            writer.WriteString(PropName_SeptillionthNameSource, value.SeptillionthNameSource);
            writer.WriteString(PropName_SextillionthNameSource, value.SextillionthNameSource);
            writer.WriteString(PropName_QuintillionthNameSource, value.QuintillionthNameSource);
            writer.WriteString(PropName_QuadrillionthNameSource, value.QuadrillionthNameSource);
            writer.WriteString(PropName_TrillionthNameSource, value.TrillionthNameSource);
            writer.WriteString(PropName_BillionthNameSource, value.BillionthNameSource);
            writer.WriteString(PropName_MillionthNameSource, value.MillionthNameSource);
            writer.WriteString(PropName_ThousandthNameSource, value.ThousandthNameSource);
            writer.WriteString(PropName_ThousandNameSource, value.ThousandNameSource);
            writer.WriteString(PropName_MillionNameSource, value.MillionNameSource);
            writer.WriteString(PropName_BillionNameSource, value.BillionNameSource);
            writer.WriteString(PropName_TrillionNameSource, value.TrillionNameSource);
            writer.WriteString(PropName_QuadrillionNameSource, value.QuadrillionNameSource);
            writer.WriteString(PropName_QuintillionNameSource, value.QuintillionNameSource);
            writer.WriteString(PropName_SextillionNameSource, value.SextillionNameSource);
            writer.WriteString(PropName_SeptillionNameSource, value.SeptillionNameSource);

            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties> TimeChartMainTitleProperties
        {
            get => _TimeChartMainTitleProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties))!;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties> Create_TimeChartMainTitleProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties>
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TimeChartMainTitlePropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = TimeChartMainTitlePropertiesSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
