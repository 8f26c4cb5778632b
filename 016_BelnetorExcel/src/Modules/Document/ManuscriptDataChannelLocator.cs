/*
 * Finds the analysis in a manuscript whose output includes time series. SetDataModel must be
 * called first: it builds a ManuscriptViewModel for the data model and remembers the primary
 * analysis id. Every lookup throws InvalidOperationException until then. A lookup either accepts
 * only the requested analysis or walks up through its parents to the first one that outputs time
 * series.
 */
using ZallaRen.AnalyticsProperties;
using System;

using Unity;

using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.Document
{
    public sealed class ManuscriptDataChannelLocator : IManuscriptDataChannelLocator
    {
        private readonly ILogger m_logger;
        private readonly IUnityContainer m_container;
        private readonly IErrorSink m_errorSink;

        public ManuscriptDataChannelLocator(ILogger logger, IErrorSink errorSink, IUnityContainer container)
        {
            m_logger = logger;
            m_container = container;
            m_errorSink = errorSink;
        }

        /// <summary>
        /// Holds Guid.Empty until SetDataModel runs.
        /// </summary>
        private Guid m_primaryAnalysis;

        public ManuscriptViewModel Manuscript
        {
            get;
            private set;
        }

        void IManuscriptDataChannelLocator.SetDataModel(ManuscriptDataModel dataModel)
        {
            ArgumentNullExceptionEx.ThrowIfNull(dataModel, nameof(dataModel));

            // The data model is registered only in a short-lived child container, so
            // ManuscriptViewModel is resolved with this instance without adding it to the shared
            // container.
            using (var child = m_container.CreateChildContainer())
            {
                child.RegisterInstance(dataModel);
                Manuscript = child.Resolve<ManuscriptViewModel>();
            }
            m_primaryAnalysis = dataModel.PrimaryAnalysisId;
        }

        /// <summary>
        /// Returns false and logs an error when no analysis with time-series output is found. With
        /// recursive set, the search moves on to the analysis's parents.
        /// </summary>
        bool IManuscriptDataChannelLocator.TryGetAnalysisViewModel(Guid analysisId, bool recursive, out AnalysisViewModel? viewModel)
        {
            if (Manuscript == null)
            {
                throw new InvalidOperationException("SetDataModel must be invoked prior to calling this method");
            }

            viewModel = GetRelevantAnalysis(analysisId, recursive);

            if (viewModel == null)
            {
                m_logger.LogError("No primary analysis Id found in document.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always starts from the primary analysis and walks its parents. On failure it reports a
        /// user error and returns null rather than throwing.
        /// </summary>
        AnalysisViewModel? IManuscriptDataChannelLocator.GetAnalysisViewModel()
        {
            if (Manuscript == null)
            {
                throw new InvalidOperationException("SetDataModel must be invoked prior to calling this method");
            }

            var viewModel = GetRelevantAnalysis(m_primaryAnalysis, true);
            if (viewModel == null)
            {
                m_logger.LogError("No primary analysis Id found in document.");
                m_errorSink.ReportUserError("No suitable time series found in document.");
            }

            return viewModel;
        }

        bool IManuscriptDataChannelLocator.TryGetAnalysisDescription(Guid analysisId, out string? description)
        {
            if (Manuscript == null)
            {
                throw new InvalidOperationException("SetDataModel must be invoked prior to calling this method");
            }

            description = Manuscript.GetAnalysisDescription(analysisId);
            // False both when the description is null and when it is empty.
            return !string.IsNullOrEmpty(description);
        }

        private AnalysisViewModel? GetRelevantAnalysis(Guid analysisId, bool recursive)
        {
            var analysis = Manuscript.GetAnalysisViewModel(analysisId);
            if (recursive)
            {
                return GetRelevantAnalysisRecursive(analysis);
            }

            return GetAnalysis(analysis);
        }

        /// <summary>
        /// For example, if analysis A has no time-series output but its parent B does, B is
        /// returned. Running past the top of the chain returns null.
        /// </summary>
        private static AnalysisViewModel? GetRelevantAnalysisRecursive(AnalysisViewModel? analysis)
        {
            if (analysis == null)
            {
                return null;
            }

            if (IsSupported(analysis.CalculateOutputCapabilities()))
            {
                return analysis;
            }

            return GetRelevantAnalysisRecursive(analysis.Parent);
        }

        /// <summary>
        /// Unlike the recursive variant, an unsupported analysis yields null without trying its
        /// parents.
        /// </summary>
        private static AnalysisViewModel? GetAnalysis(AnalysisViewModel? analysis)
        {
            if (analysis == null)
            {
                return null;
            }

            if (IsSupported(analysis.CalculateOutputCapabilities()))
            {
                return analysis;
            }

            return null;
        }

        /// <summary>
        /// True when the analysis produces time series (its out-of-sample and backtesting series
        /// among them).
        /// </summary>
        private static bool IsSupported(AnalysisDataCapabilities capabilitites)
        {
            // True when the TimeSeries flag is set, whatever other flags are present.
            return (capabilitites & AnalysisDataCapabilities.TimeSeries) != 0;
        }
    }
}
