/*
 * Extends the manuscript data contract with operations on the document's analysis tree: reading
 * and editing names, descriptions and comments; adding, inserting, removing, moving, duplicating
 * and pasting analyses; applying style sheets and variables; and querying or rewriting the series
 * and macros the document uses. Changes to the tree and to descriptions are announced through
 * their own events, so views can refresh without polling. Most operations that may do long work
 * return a Task, so callers should await them before relying on the updated tree.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.ViewModels
{
    public interface IManuscriptViewModel : IManuscriptDataViewModel, IUndoTransactionTarget, IStyleSheetTarget
    {
        /// <summary>
        /// The document's undo transaction, as both the undo source and the style sheet target name it.
        /// </summary>
        new IUndoTransaction BeginUndoTransaction(string description = null);

        IEnumerable<AnalysisViewModel> AnalysisTree { get; }

        AnalysisViewModel AnalysisTreeRoot { get; }

        event EventHandler<EventArgs> AnalysisTreeChanged;

        /// <summary>
        /// May return null, so callers must handle an ID that has no name.
        /// </summary>
        [return: MaybeNull]
        string GetAnalysisName(Guid analysisId);

        event EventHandler<EventArgs> AnalysisDescriptionsChanged;

        /// <summary>
        /// May also return null, unlike GetAnalysisCommentById, which carries no such marker.
        /// </summary>
        [return: MaybeNull]
        string GetAnalysisDescription(Guid analysisId);

        bool SetAnalysisDescription(Guid analysisId, string description);

        string GetAnalysisCommentById(Guid analysisId);

        bool SetAnalysisCommentBy(Guid analysisId, string comment);

        AnalysisViewModel GetAnalysisViewModel(Guid nodeId);

        void InitializePresentation(bool selectPrimaryPresentation = true);

        IAnalysisViewModel ActivePresentationViewModel { get; }

        bool UsesDiscontinuedSeries { get; }

        bool UsesAlternativeSeries { get; }

        bool HasRevisionWarning { get; }

        bool IsMacroDocument { get; }

        string AnalysisComment { get; set; }

        IEnumerable<IAnalysisInformation> AllAnalysisInformation { get; }

        Guid SelectedAnalysisId { get; set; }

        /// <summary>
        /// The two methods differ in their switches: a plain force flag here, and AddOption values
        /// for template expressions.
        /// </summary>
        void AddExpressions(IEnumerable<IEntityIdentifier> expressions, bool force);
        void AddTemplateExpressions(IEnumerable<IEntityIdentifier> expressions, AddOption options);

        IEnumerable<string> GetTemplateIdentidiers();

        void CreateChildLists(IEnumerable<ListProperties> lists);

        Task AddAnalysisAfter(AnalysisViewModel target, IAnalysisInformation analysisInformation);

        Task InsertAnalysisBefore(AnalysisViewModel target, IAnalysisInformation analysisInformation);

        /// <summary>
        /// Takes the destination parent's capabilities, so the clipboard can be checked against
        /// where the paste would land.
        /// </summary>
        bool HasCompatibleAnalysisPropertiesOnClipboard(AnalysisDataCapabilities parentCapabilities);

        /// <summary>
        /// Child analyses are kept unless removeChildren is passed as true.
        /// </summary>
        void RemoveAnalysis(AnalysisViewModel target, bool removeChildren = false);

        /// <summary>
        /// The attributes require a non-null target but accept a null path.
        /// </summary>
        void CopyAnalysisToClipboard([DisallowNull] AnalysisViewModel target,
            [AllowNull] Mri path);

        void PasteAnalysisFromClipboard(AnalysisViewModel destinationParentAnalysis);

        void MoveAnalysisUp(AnalysisViewModel target);

        void Move(AnalysisViewModel target, AnalysisViewModel source, bool before);

        void DuplicateAnalysis(AnalysisViewModel target);

        IDocumentDataStoreDefinition CreateDocumentDataStoreDefinition(
            AnalysisViewModel analysis,
            Controls.SeriesGridControl.CopySpecialInstruction instruction);

        /// <summary>
        /// The overload without an ID takes an optional token, so it can be called with no
        /// cancellation.
        /// </summary>
        Task ApplyDefaultStyleSheet(Guid analysisId, CancellationToken cancellationToken);

        Task ApplyDefaultStyleSheet(CancellationToken token = default);

        /// <summary>
        /// Both flags default to false, so by default pinned properties stay pinned and variables
        /// are applied.
        /// </summary>
        void ApplyAnalysisStyleSheet(AnalysisStyleSheet styleSheet,
            IReadOnlyCollection<Guid> analysisIds,
            bool unpinProperties = false,
            bool excludeVariables = false);

        void ApplyAnalysisVariables(Guid id,
            Type type,
            Dictionary<string, AnalyticsProperties.Analyses.DocumentVariable> lookup,
            IConverter converter);

        Task ReplaceMacro(string macro, string expression);

        Task<IReadOnlyCollection<ISeriesDuplicationResult>> StoreMatchedSeriesInDocument(
            SeriesListReplacementDefinition replacementDefinition);

        /// <summary>
        /// Takes a cancellation token, so a long scan of the document's series can be stopped.
        /// </summary>
        Task<IReadOnlyCollection<string>> GetUsedTimeSeries(EntitySourceFilter filter, CancellationToken cancellationToken);

        /// <summary>
        /// Declared nullable, so callers must handle a missing list of string pairs.
        /// </summary>
        IReadOnlyList<(string, string)>? RegionChangeSettings { get; }
    }
}
