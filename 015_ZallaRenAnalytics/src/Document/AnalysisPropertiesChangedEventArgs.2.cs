/*
 * Event data carrying only the fixed identifier of an analysis whose properties changed.
 */
using System;

namespace ZallaRen.Analytics.Document
{
    public class AnalysisPropertiesChangedEventArgs : EventArgs
    {
        public AnalysisPropertiesChangedEventArgs(Guid analysisId)
        {
            AnalysisId = analysisId;
        }

        public Guid AnalysisId { get; }
    }
}
