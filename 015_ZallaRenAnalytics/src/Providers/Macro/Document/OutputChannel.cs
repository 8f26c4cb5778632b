using System;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    /// <summary>
    /// A channel that an analysis of a macro document puts out: the document, the analysis and the
    /// channel id that name it in the document's analysis tree.
    /// </summary>
    public abstract class OutputChannel : IOutputChannel
    {
        protected OutputChannel(DocumentBuilder owner, Guid analysisId, string channelId, bool isOrdinal = false)
        {
            Owner = owner;
            AnalysisId = analysisId;
            ChannelId = channelId;
            IsOrdinal = isOrdinal;
        }

        public DocumentBuilder Owner { get; }

        public Guid AnalysisId { get; }

        public string ChannelId { get; }

        public bool IsOrdinal { get; }
    }
}
