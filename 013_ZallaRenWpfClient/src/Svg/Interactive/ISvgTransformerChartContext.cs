/*
 * Chart context for an SVG transform: an analysis id, plus an asynchronous, cancellable write of
 * JSON to a Utf8JsonWriter that uses a DynamicTextProvider.
 */
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText;

namespace ZallaRen.WpfClient.Svg.Interactive
{
    public interface ISvgTransformerChartContext
    {
        Guid AnalysisId { get; }
        Task WriteJson( Utf8JsonWriter writer, DynamicTextProvider dynamicTextProvider, CancellationToken cancellationToken );
    }
}
