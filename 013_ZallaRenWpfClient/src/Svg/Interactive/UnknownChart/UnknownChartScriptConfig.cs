/*
 * A chart context for an unrecognised chart type. Its JSON is always the single object
 * {"type":"UnknownChart"}.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.WpfClient.Svg.Interactive;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.WpfClient.SVG.Interactive.UnknownChart
{
    public sealed class UnknownChartScriptConfig : ISvgTransformerChartContext
    {
        public Guid AnalysisId { get; set; }
        
        /// <summary>
        /// The text provider and token go unused, and the task is already complete on return.
        /// </summary>
        public Task WriteJson(Utf8JsonWriter writer, ZallaRen.Analytics.DynamicText.DynamicTextProvider dynamicTextProvider, CancellationToken cancellationToken)
        {
            writer.WriteStartObject();
            writer.WriteString("type", "UnknownChart");
            writer.WriteEndObject();
            return Task.CompletedTask;
        }
    }
}
