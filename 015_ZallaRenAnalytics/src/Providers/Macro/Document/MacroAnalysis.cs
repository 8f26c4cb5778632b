using System;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    /// <summary>
    /// An analysis that a macro builds in a <see cref="DocumentBuilder"/>: it knows the document,
    /// its own analysis in the document's tree and the analysis it follows, whose output channels
    /// it takes as input. A macro adds one after another with AddAnalysis, naming its type:
    /// <c>var sa = document.AddAnalysis(SeasonalAdjustmentMA);</c>
    /// </summary>
    public abstract class MacroAnalysis
    {
        /// <summary>
        /// The name of the analysis type in the document (its "Analysis" property).
        /// </summary>
        protected abstract string AnalysisName { get; }

        protected abstract IAnalysisInformation Information { get; }

        public DocumentBuilder Owner { get; private set; }

        public Guid AnalysisId { get; private set; }

        /// <summary>
        /// The analysis this one follows; null for the document itself.
        /// </summary>
        public MacroAnalysis Parent { get; private set; }

        protected AnalysisDataCapabilities OutputCapabilities { get; set; }

        protected virtual void Initialize(Guid analysisId, DocumentBuilder owner, MacroAnalysis parent = null)
        {
            AnalysisId = analysisId;
            Owner = owner;
            Parent = parent;
        }

        public abstract IOutputChannel GetOutputChannel(string channelId);

        /// <summary>
        /// Adds an analysis of the named type after this one in the document and returns it.
        /// </summary>
        [MacroFunction]
        [MacroType("System", ArithmeticAnalysis.FullTypeName, UnderlyingType = typeof(ArithmeticAnalysis))]
        [MacroType("System", SeasonalAdjustmentAnalysis.FullTypeName, UnderlyingType = typeof(SeasonalAdjustmentAnalysis))]
        [MacroType("System", SeasonalAdjustmentX13Analysis.FullTypeName, UnderlyingType = typeof(SeasonalAdjustmentX13Analysis))]
        [MacroType("System", FrequencyConversionAnalysis.FullTypeName, UnderlyingType = typeof(FrequencyConversionAnalysis))]
        internal T AddAnalysis<T>() where T : MacroAnalysis, new()
        {
            if (Owner == null)
                throw new InvalidOperationException("The analysis is not part of a document.");

            var analysis = new T();
            var properties = Analytics.Document.DataModel.CreateNewAnalysis(analysis.AnalysisName);
            analysis.Information.SetupAnalysisProperties(AnalysisAddOperation.AddAfter, properties, default);
            Owner.AddAnalysis(AnalysisId, new[] { properties });
            analysis.Initialize(properties.Id, Owner, this);
            return analysis;
        }
    }
}
