/*
 * Read-only options for a dynamic text editor: sample and legend-text display, document property
 * metadata by name, and flags controlling which series enter the context.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.DynamicText
{
    public interface IDynamicTextEditorConfiguration
    {
        bool ShowSamples { get; }
        bool IncludeLegendText { get; }
        IDictionary<string, DocumentPropertyMetadata> AllDocumentProperties { get; }
        bool IncludeAllSeriesInContext { get; }
        bool IgnoreNoImplicitSeriesErrors { get; }
        bool ExcludeErrorSeriesFromContext { get; }
    }
}
