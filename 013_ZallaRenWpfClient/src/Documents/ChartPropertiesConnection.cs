using System;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Documents
{
    /// <summary>
    /// Joins the properties of a chart's (or matrix table's) view model to its analysis in the
    /// document: they are loaded from each calculation result, and each edit the user makes is
    /// written back.
    /// </summary>
    public sealed class ChartPropertiesConnection
    {
        private readonly object m_properties;
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly RecursiveFlag m_isUpdatingFromCalculationResult = new RecursiveFlag();

        public ChartPropertiesConnection(object properties, IConverter converter, IRecordFactory recordFactory)
        {
            m_properties = properties;
            m_converter = converter;
            m_recordFactory = recordFactory;
        }

        public Guid AnalysisId { get; private set; }

        public IManuscriptDataViewModel Document { get; private set; }

        public bool IsUpdatingFromCalculationResult => m_isUpdatingFromCalculationResult.IsClaimed;

        /// <summary>
        /// Loads the properties now and after each calculation (<paramref name="loaded"/> is called
        /// with each result), and from then on writes each edit to the document.
        /// </summary>
        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, Action<ReadOnlyCalculationResult> loaded)
        {
            AnalysisId = analysisId;
            Document = document ?? throw new ArgumentNullException(nameof(document));
            Document.ManuscriptDataChanged += (sender, e) => Refresh(loaded);
            Refresh(loaded);
            // Edits made while the properties are loaded from the result are not written back.
            PropertyChangeListener.Listen(m_properties, (path, itemsInPath, propertyName, source) =>
            {
                if (!IsUpdatingFromCalculationResult)
                    Document.PropertiesChanged(AnalysisId, path, itemsInPath, source, propertyName);
            });
        }

        /// <summary>
        /// Loads the properties from the analysis' latest calculation result.
        /// </summary>
        public void Refresh(Action<ReadOnlyCalculationResult> loaded)
        {
            var result = Document?.GetCalculationResult(AnalysisId);
            if (result?.AnalysisProperties == null)
                return;
            using (BlockUpdates())
            {
                result.AnalysisProperties.LoadRecord(m_properties, m_converter, m_recordFactory);
                loaded(result);
            }
        }

        /// <summary>
        /// While the returned scope is open, changes to the properties are not written to the
        /// document.
        /// </summary>
        public IDisposable BlockUpdates() => m_isUpdatingFromCalculationResult.Claim();

        public IUndoTransaction BeginUndoTransaction(string description) => Document.BeginUndoTransaction(description);
    }
}
