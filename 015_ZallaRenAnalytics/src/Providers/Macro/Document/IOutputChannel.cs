/*
 * Describes an output channel exposed to macros, tied to a document builder, an analysis id and a
 * channel id, with an ordinal flag.
 */
using System;
using ZallaRen.Analytics.Providers.Macro.Types;

namespace ZallaRen.Analytics.Providers.Macro.Document {
    [MacroType("System", "Analyses.Channel")]
    public interface IOutputChannel {
        DocumentBuilder Owner { get; }
        Guid AnalysisId { get; }
        string ChannelId { get; }
        bool IsOrdinal { get; }
    }
}
