using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Combines undo targeting with property change notification for bindings.
    /// </summary>
    public interface IManuscriptDataViewModel : IUndoTransactionTarget, INotifyPropertyChanged
    {
        /// <summary>
        /// A collection of series names in the manuscript tree that use discontinued series that
        /// do not have a warning symbol.
        /// </summary>
        ICollection<string> UnsuppressedDiscontinuedSeries { get; }

        ICollection<string> UnsuppressedAlternativeSeries { get; }

        int ProgressPercentage { get; }

        /// <summary>
        /// Callers must handle a null result, for example when no analysis matches the id.
        /// </summary>
        [return: MaybeNull]
        IAnalysisInformation GetAnalysisInformation(Guid analysisId);

        bool ShowPresentationPropertiesCommandBar { get; set; }

        bool IsForStyleSheet { get; set; }

        /// <summary>
        /// Raised with a partial result, so handlers may see only part of the calculated data.
        /// </summary>
        event EventHandler<PartialCalculationResult> ManuscriptDataChanged;

        bool CalculationInProgress { get; }

        bool IsActivePresentationBusy { get; }

        /// <summary>
        /// Asynchronous. Watch CalculationInProgress and ProgressPercentage for the state of the
        /// run.
        /// </summary>
        Task CalculateAsync(CalculationContext calculationContext);

        /// <summary>
        /// Gets the unprocessed analysis output for the specified analysis ID.
        /// </summary>
        /// <param name="analysisId">The unique identifier for the analysis.</param>
        /// <returns>The analysis output for the specified analysis ID.</returns>
        FullReadOnlyCalculationResult GetCalculationResult(Guid analysisId);

        /// <summary>
        /// Gets the unprocessed series list input series list output for the
        /// specified analysis ID.
        /// </summary>
        /// <param name="analysisId">The unique identifier for the analysis.</param>
        /// <returns>The analysis output for the specified analysis ID.</returns>
        ReadOnlyListCalculationResult GetInputListCalculationResult(Guid analysisId);

        /// <summary>
        /// Variables are optional and default to null when the caller has none to pass. The sender is
        /// the view properties of the analysis that holds the channel.
        /// </summary>
        void ChannelPropertiesChanged(
            Guid analysisId,
            object sender,
            IStandardChannelView channel,
            string propertyName,
            IReadOnlyDictionary<string, AnalyticsProperties.Analyses.DocumentVariable>? variables = null);

        void RemoveChannelProperties(Guid analysisId, IStandardChannelView channelProperties, string description);

        /// <summary>
        /// changeDescription and variables are optional and default to null.
        /// </summary>
        void PropertiesChanged(
            Guid analysisId,
            object record,
            string propertyName,
            string? changeDescription = null,
            IReadOnlyDictionary<string, AnalyticsProperties.Analyses.DocumentVariable>? variables = null);

        /// <summary>
        /// Unlike the simpler overload, this one also receives the property path and the records
        /// along it.
        /// </summary>
        void PropertiesChanged(
            Guid analysisId,
            IReadOnlyCollection<string> propertyPath,
            IReadOnlyCollection<object> recordsInPath,
            object record,
            string propertyName,
            string? changeDescription = null,
            IReadOnlyDictionary<string, AnalyticsProperties.Analyses.DocumentVariable>? variables = null);

        /// <summary>
        /// The returned undo transaction is nullable, so callers must check it before using it.
        /// </summary>
        IUndoTransaction? MaybeClearSourcePropertyFor(Guid analysisId, IReadOnlyList<string> propertyPath, object record, string propertyName);

        Guid FindParentAnalysisId(Guid analysisId);

        void UnlockMissingFunctions();

        Task UnlockEmbeddedData();

        bool IsLockedForEditing { get; }

        /// <summary>
        /// A set, so each bar chart analysis id is held at most once.
        /// </summary>
        HashSet<Guid> DisproportionateBarCharts { get; }

        bool BarChartHint
        {
            get;
            set;
        }

        Guid PresentationAnalysisId { get; set; }
    }
}
