/*
 * Writes BarChart graph template and grid line settings as JSON through a System.Text.Json
 * serializer context. GraphTemplatePropertiesSerializeHandler builds its object by hand. It hands
 * colors to ColorSerializeHandler and GradientColorSerializeHandler, and it writes the two enum
 * kinds through the context's LineDashStyle and MarkerStyle type infos. For GridLineProperties,
 * the cached GridLineProperties property gets its metadata from Options. Create_GridLineProperties
 * builds that metadata from a parameterless constructor, the five descriptors made by
 * GridLinePropertiesPropInit and the fast-path GridLinePropertiesSerializeHandler, unless the
 * options supply a custom converter. GraphTemplatePropertiesCtorParamInit describes one
 * constructor parameter named index.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Helper class to facilitate serialization job
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// Writes value as one JSON object in a fixed key order. First comes Height, then nine
        /// styling settings for the regular series, then the same nine read from the
        /// Forecast-prefixed members, and Index comes last. Keys come from the context's PropName_
        /// fields, so the written names are whatever those fields hold.
        /// </summary>
        private void GraphTemplatePropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties value)
        {
            // A null reference is written as a JSON null literal in place of an object. This keeps
            // the writer valid when the value fills a property or array slot.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteNumber(PropName_Height, value.Height);
            // After WritePropertyName, Utf8JsonWriter expects exactly one value before the next
            // key, and the gradient handler call that follows supplies that value. If the call
            // were dropped, the next property write would fail.
            writer.WritePropertyName(PropName_GradientColor);
            GradientColorSerializeHandler(writer, value.GradientColor);
            writer.WritePropertyName(PropName_GradientColorTwo);
            GradientColorSerializeHandler(writer, value.GradientColorTwo);
            writer.WritePropertyName(PropName_BorderColor);
            ColorSerializeHandler(writer, value.BorderColor);
            writer.WriteNumber(PropName_LineWidth, value.LineWidth);
            writer.WriteNumber(PropName_BorderWidth, value.BorderWidth);
            writer.WritePropertyName(PropName_LineDashStyle);
            // The enum goes through the full serializer using the context's LineDashStyle type
            // info, so any converter configured for that type decides how it appears. The same
            // applies to MarkerStyle on the next pair of lines.
            JsonSerializer.Serialize(writer, value.LineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_MarkerStyle);
            JsonSerializer.Serialize(writer, value.MarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_MarkerColor);
            ColorSerializeHandler(writer, value.MarkerColor);
            writer.WriteNumber(PropName_MarkerSize, value.MarkerSize);
            // The forecast block repeats the regular block above it one for one and in the same
            // order: two gradient colors, border color, line width, border width, dash style,
            // marker style, marker color and marker size. Height has no forecast counterpart.
            writer.WritePropertyName(PropName_ForecastGradientColor);
            GradientColorSerializeHandler(writer, value.ForecastGradientColor);
            writer.WritePropertyName(PropName_ForecastGradientColorTwo);
            GradientColorSerializeHandler(writer, value.ForecastGradientColorTwo);
            writer.WritePropertyName(PropName_ForecastBorderColor);
            ColorSerializeHandler(writer, value.ForecastBorderColor);
            writer.WriteNumber(PropName_ForecastLineWidth, value.ForecastLineWidth);
            writer.WriteNumber(PropName_ForecastBorderWidth, value.ForecastBorderWidth);
            writer.WritePropertyName(PropName_ForecastLineDashStyle);
            JsonSerializer.Serialize(writer, value.ForecastLineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_ForecastMarkerStyle);
            JsonSerializer.Serialize(writer, value.ForecastMarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_ForecastMarkerColor);
            ColorSerializeHandler(writer, value.ForecastMarkerColor);
            writer.WriteNumber(PropName_ForecastMarkerSize, value.ForecastMarkerSize);
            // Index is also the single constructor parameter described by
            // GraphTemplatePropertiesCtorParamInit.
            writer.WriteNumber(PropName_index, value.Index);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes one constructor argument: an int named index at position 0. It is not nullable
        /// and has no default value to fall back on.
        /// </summary>
        private static JsonParameterInfoValues[] GraphTemplatePropertiesCtorParamInit() => new JsonParameterInfoValues[]
        {
           new JsonParameterInfoValues
           {
               Name = "index",
               ParameterType = typeof(int),
               Position = 0,
               HasDefaultValue = false,
               DefaultValue = null,
               IsNullable = false,
           }
        };

        /// <summary>
        /// On first access this asks Options for the type info, casts it to the generic form and
        /// stores it in _GridLineProperties. Later accesses return the stored instance without
        /// asking again.
        /// </summary>
        public JsonTypeInfo<BarChart.GridLineProperties> GridLineProperties => _GridLineProperties ??= (JsonTypeInfo<BarChart.GridLineProperties>)Options.GetTypeInfo(typeof(BarChart.GridLineProperties));

        private JsonTypeInfo<BarChart.GridLineProperties> Create_GridLineProperties(JsonSerializerOptions options)
        {
            // When the options carry a runtime custom converter for GridLineProperties, its type
            // info is used and the object metadata below is never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<BarChart.GridLineProperties>(options, out JsonTypeInfo<BarChart.GridLineProperties> jsonTypeInfo))
            {
                // Object mode: instances come from the parameterless constructor, and properties
                // are then filled through setters. No parameterized constructor path exists
                // because both constructor-related entries are null.
                JsonObjectInfoValues<BarChart.GridLineProperties> objectInfo = new JsonObjectInfoValues<BarChart.GridLineProperties>
                {
                    ObjectCreator = () => new BarChart.GridLineProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => GridLinePropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GridLineProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = GridLinePropertiesSerializeHandler
                };
                // Combines the creator, property initializer and fast-path handler into one type
                // info bound to these options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null NumberHandling leaves number handling for this type to whatever the
                // options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            // This runs in both branches, so the returned type info always names this context as
            // its originating resolver, whether it was built here or came from a custom converter.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Produces the five property descriptors in this order: UseCustomStyle, UseCustomColor,
        /// LineColor, LineWidth, LineDashStyle. The first two are declared on GridLineProperties.
        /// The last three are registered against GridLineTemplateProperties, and their getters and
        /// setters cast to that type.
        /// </summary>
        private static JsonPropertyInfo[] GridLinePropertiesPropInit(JsonSerializerOptions options)
        {
            // The array length must equal the number of descriptors filled below. Adding a
            // property means growing it and using the next index.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];

            // A null Converter means the bool uses the options' default converter.
            // AttributeProviderFactory finds the property by reflection only when attributes are
            // requested.
            JsonPropertyInfoValues<bool> info0 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(BarChart.GridLineProperties),
                Converter = null,
                Getter = (object obj) => ((BarChart.GridLineProperties)obj).UseCustomStyle,
                Setter = (object obj, bool value) => ((BarChart.GridLineProperties)obj).UseCustomStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UseCustomStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GridLineProperties).GetProperty("UseCustomStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            };

            // Each descriptor is turned into a JsonPropertyInfo bound to the same options as the
            // owning type info.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            JsonPropertyInfoValues<bool> info1 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(BarChart.GridLineProperties),
                Converter = null,
                Getter = (object obj) => ((BarChart.GridLineProperties)obj).UseCustomColor,
                Setter = (object obj, bool value) => ((BarChart.GridLineProperties)obj).UseCustomColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UseCustomColor",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GridLineProperties).GetProperty("UseCustomColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            JsonPropertyInfoValues<global::System.Windows.Media.Color> info2 = new JsonPropertyInfoValues<global::System.Windows.Media.Color>
            {
                // From here on, DeclaringType and the accessor casts switch to
                // GridLineTemplateProperties. The getter therefore works only on objects that are
                // that type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(BarChart.GridLineTemplateProperties),
                Converter = null,
                Getter = (object obj) => ((BarChart.GridLineTemplateProperties)obj).LineColor,
                Setter = (object obj, Color value) => ((BarChart.GridLineTemplateProperties)obj).LineColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineColor",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GridLineTemplateProperties).GetProperty("LineColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            JsonPropertyInfoValues<double> info3 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(BarChart.GridLineTemplateProperties),
                Converter = null,
                Getter = (object obj) => ((BarChart.GridLineTemplateProperties)obj).LineWidth,
                Setter = (object obj, double value) => ((BarChart.GridLineTemplateProperties)obj).LineWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GridLineTemplateProperties).GetProperty("LineWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // The enum property also has a null Converter, so how LineDashStyle is read and
            // written depends on the converter the options resolve for that type.
            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle> info4 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(BarChart.GridLineTemplateProperties),
                Converter = null,
                Getter = (object obj) => ((BarChart.GridLineTemplateProperties)obj).LineDashStyle,
                Setter = (object obj, LineDashStyle value) => ((BarChart.GridLineTemplateProperties)obj).LineDashStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineDashStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GridLineTemplateProperties).GetProperty("LineDashStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            // The order of this array sets the order of the property metadata.
            // GridLinePropertiesSerializeHandler writes in this same order.
            return properties;
        }

        /// <summary>
        /// Fast-path writer for GridLineProperties, producing the same five values as the
        /// descriptors above and in the same order. Reading goes through those descriptors instead,
        /// so the key names and the set of values in the two places must stay in step.
        /// </summary>
        private void GridLinePropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GridLineProperties value)
        {
            // Null is written as a JSON null, the same as in the graph template handler.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteBoolean(PropName_UseCustomStyle, value.UseCustomStyle);
            writer.WriteBoolean(PropName_UseCustomColor, value.UseCustomColor);
            writer.WritePropertyName(PropName_LineColor);
            // ColorSerializeHandler supplies the value for the LineColor key, so the color is
            // written in the same form as the colors in graph templates.
            ColorSerializeHandler(writer, value.LineColor);
            writer.WriteNumber(PropName_LineWidth, value.LineWidth);
            writer.WritePropertyName(PropName_LineDashStyle);
            // As in the graph template handler, the dash style goes through the context's
            // LineDashStyle type info. This closes the pending property before WriteEndObject.
            JsonSerializer.Serialize(writer, value.LineDashStyle, LineDashStyle);
            writer.WriteEndObject();
        }
    }
}
