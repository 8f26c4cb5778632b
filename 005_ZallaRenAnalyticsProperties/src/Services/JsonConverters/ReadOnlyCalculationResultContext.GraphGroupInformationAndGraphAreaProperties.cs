/*
 * Supplies JSON metadata and write handlers for two bar-chart types as part of a serializer
 * context. The area-properties writer emits one JSON object in a fixed property order. It hands
 * nested border, color and alternating-row values to sibling handlers and border sides to a type
 * info held by the context. The GraphGroupInformation accessor fetches and caches its type info
 * through Options. The factory method builds metadata that constructs instances through an
 * eleven-parameter constructor, unless a runtime custom converter's info is found first.
 */
#nullable disable annotations
#nullable enable warnings
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    using System.Diagnostics.CodeAnalysis;
    using System.CodeDom.Compiler;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.AnalyticsProperties;
    
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// A null value becomes a JSON null rather than an empty object. Otherwise every property
        /// is written, including each UseCustom flag, whatever its value.
        /// </summary>
        private void GraphAreaPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The sibling handlers write only a value, so each nested property needs its name
            // written first. WriteBoolean and WriteNumber write name and value together.
            writer.WritePropertyName(PropName_Border);
            BorderPropertiesSerializeHandler(writer, value.Border);
            writer.WritePropertyName(PropName_BorderSides);
            // Border sides go through the general serializer with this context's type info for
            // that type, so whatever converter that metadata carries decides their JSON form.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.BorderSides, this.BarChartGraphAreaBorderSide);
            writer.WriteBoolean(PropName_ShowHeader, value.ShowHeader);
            writer.WriteBoolean(PropName_ShowFooter, value.ShowFooter);
            writer.WritePropertyName(PropName_HeaderColor);
            ColorSerializeHandler(writer, value.HeaderColor);
            writer.WritePropertyName(PropName_HeaderSeparatorColor);
            ColorSerializeHandler(writer, value.HeaderSeparatorColor);
            // Separator widths are written as JSON numbers directly from the value, with no
            // per-property number handling applied.
            writer.WriteNumber(PropName_HeaderSeparatorWidth, value.HeaderSeparatorWidth);
            writer.WritePropertyName(PropName_FooterColor);
            ColorSerializeHandler(writer, value.FooterColor);
            writer.WritePropertyName(PropName_FooterSeparatorColor);
            ColorSerializeHandler(writer, value.FooterSeparatorColor);
            writer.WriteNumber(PropName_FooterSeparatorWidth, value.FooterSeparatorWidth);
            writer.WriteNumber(PropName_RowSeparatorWidth, value.RowSeparatorWidth);
            writer.WritePropertyName(PropName_AlternatingRow1);
            AlternatingRowPropertiesSerializeHandler(writer, value.AlternatingRow1);
            writer.WritePropertyName(PropName_AlternatingRow2);
            AlternatingRowPropertiesSerializeHandler(writer, value.AlternatingRow2);
            // The UseCustom flags come after all the values they pair with, in the same relative
            // order as those values.
            writer.WriteBoolean(PropName_UseCustomBorderSides, value.UseCustomBorderSides);
            writer.WriteBoolean(PropName_UseCustomShowHeader, value.UseCustomShowHeader);
            writer.WriteBoolean(PropName_UseCustomShowFooter, value.UseCustomShowFooter);
            writer.WriteBoolean(PropName_UseCustomHeaderColor, value.UseCustomHeaderColor);
            writer.WriteBoolean(PropName_UseCustomHeaderSeparatorColor, value.UseCustomHeaderSeparatorColor);
            writer.WriteBoolean(PropName_UseCustomHeaderSeparatorWidth, value.UseCustomHeaderSeparatorWidth);
            writer.WriteBoolean(PropName_UseCustomFooterColor, value.UseCustomFooterColor);
            writer.WriteBoolean(PropName_UseCustomFooterSeparatorColor, value.UseCustomFooterSeparatorColor);
            writer.WriteBoolean(PropName_UseCustomFooterSeparatorWidth, value.UseCustomFooterSeparatorWidth);
            writer.WriteBoolean(PropName_UseCustomRowSeparatorWidth, value.UseCustomRowSeparatorWidth);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The ??= keeps the first type info obtained, so later reads skip the Options lookup. The
        /// cast relies on Options returning the typed info for GraphGroupInformation.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation> GraphGroupInformation
            => _GraphGroupInformation ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation> Create_GraphGroupInformation(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options yield type info from a runtime custom converter for this type, that
            // info is used as is and no object metadata is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation> jsonTypeInfo))
            {
                // With ObjectCreator null, reading goes through the parameterized creator. It
                // receives an args array in constructor order: the group type, two strings, two
                // ints, then six bools. For example, args[3] and args[4] are unboxed as int.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation(((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartGraphGroupType)args[0]), ((string)args[1])!, ((string)args[2])!, ((int)args[3]), ((int)args[4]), ((bool)args[5]), ((bool)args[6]), ((bool)args[7]), ((bool)args[8]), ((bool)args[9]), ((bool)args[10])),
                    PropertyMetadataInitializer = _ => GraphGroupInformationPropInit(options),
                    ConstructorParameterMetadataInitializer = GraphGroupInformationCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, [typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartGraphGroupType), typeof(string), typeof(string), typeof(int), typeof(int), typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool)], null),
                    SerializeHandler = GraphGroupInformationSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphGroupInformation>(options, objectInfo);
                // A null NumberHandling leaves number handling to what the options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both paths, so the returned info names this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
