/*
 * Wraps a manuscript data model for the WPF views. It mirrors the analysis tree as
 * AnalysisViewModel nodes, tracks the selected analysis, resolves a presentation view model for it
 * from the Unity container, and relays calculation progress and results as properties and events.
 * Edits that come from view properties, the clipboard, series replacement and style sheets are
 * written back into the analysis properties inside undo transactions, so each becomes one undo
 * step. Undo works by snapshots: the outermost open transaction captures the analysis properties
 * tree, and a commit that finds the tree changed registers a SnapshotUndoUnit that restores it.
 * While NodeCalculated is relayed, a flag is claimed and incoming property edits are ignored, so
 * results pushed into views are not recorded as edits.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Translations;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using Unity;
using DocumentVariable = ZallaRen.AnalyticsProperties.Analyses.DocumentVariable;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// The view model of one document's manuscript (<see cref="ManuscriptDataModel"/>): its analysis
    /// tree, the selected analysis and the view model of its presentation, and the way back from
    /// the analyses' view properties into the analysis properties, each change an undo step.
    /// </summary>
    public sealed class ManuscriptViewModel : ZallaRen.Utilities.PropertyChangedBase, IManuscriptViewModel
    {
        /// <summary>
        /// The clipboard format of a copied analysis branch (its analysis properties as XML).
        /// </summary>
        private const string AnalysisClipboardFormat = "ZallaRen.AnalysisBranch";
        /// <summary>
        /// A copied branch is an AnalysisBranch element holding one Analysis element; each Analysis
        /// holds its serialized properties element, followed by an Analysis element for each child.
        /// </summary>
        private static readonly XName BranchName = "AnalysisBranch";
        private static readonly XName AnalysisName = "Analysis";

        private readonly ManuscriptDataModel m_dataModel;
        private readonly IUnityContainer m_container;
        private readonly IClipboardAccessor m_clipboard;
        private readonly Func<IUndoManager> m_undoManager;
        private readonly Func<IDbLanguageAccessor> m_languageAccessor;
        private readonly Func<IStyleSheetRepository> m_styleSheetRepository;
        /// <summary>
        /// Claimed while ManuscriptDataChanged is raised; the edit entry points check it and
        /// return, so views updating from a result do not write back.
        /// </summary>
        private readonly ZallaRen.Common.RecursiveFlag m_isUpdatingFromCalculationResult = new();
        /// <summary>
        /// Count of open undo transactions; only the transaction that raises it from zero takes the
        /// snapshot, so nested transactions fold into the outermost step.
        /// </summary>
        private int m_transactionDepth;
        private AnalysisViewModel? m_analysisTreeRoot;
        private Guid m_selectedAnalysisId;
        private IAnalysisViewModel? m_activePresentationViewModel;
        private int m_progressPercentage;
        private bool m_calculationInProgress;
        private bool m_showPresentationPropertiesCommandBar;
        private bool m_isForStyleSheet;

        public ManuscriptViewModel(
            ManuscriptDataModel dataModel,
            IUnityContainer container,
            IClipboardAccessor clipboard,
            Func<IUndoManager> undoManager,
            Func<IDbLanguageAccessor> languageAccessor,
            Func<IStyleSheetRepository> styleSheetRepository,
            bool supportsPinnedProperties = true)
        {
            m_dataModel = dataModel;
            m_container = container;
            m_clipboard = clipboard;
            m_undoManager = undoManager;
            m_languageAccessor = languageAccessor;
            m_styleSheetRepository = styleSheetRepository;
            SupportsPinnedProperties = supportsPinnedProperties;

            // Tree changes rebuild the node view models; calculation events feed
            // CalculationInProgress, ProgressPercentage and the refresh on completion.
            m_dataModel.AnalysisTreeChanged += (s, e) => RebuildAnalysisTree();
            m_dataModel.AnalysisTreeDescriptionChanged += (s, e) => AnalysisDescriptionsChanged?.Invoke(this, EventArgs.Empty);
            m_dataModel.CalculationStarted += (s, e) => CalculationInProgress = true;
            m_dataModel.CalculationsProgressChanged += (s, e) => ProgressPercentage = e.ProgressPercentage;
            m_dataModel.CalculationsCompleted += (s, e) => OnCalculationsCompleted();
            m_dataModel.NodeCalculated += (s, e) =>
            {
                // The using disposes the claim after the handlers ran, even if one throws, so
                // IsUpdatingFromCalculationResult is true exactly during the relay.
                using (m_isUpdatingFromCalculationResult.Claim())
                    ManuscriptDataChanged?.Invoke(this, e);
            };
            // The tree is built once up front; no presentation view model exists until
            // SelectedAnalysisId is set, for example by InitializePresentation.
            RebuildAnalysisTree();
        }

        public event EventHandler<EventArgs>? AnalysisTreeChanged;

        public event EventHandler<EventArgs>? AnalysisDescriptionsChanged;

        public event EventHandler<PartialCalculationResult>? ManuscriptDataChanged;

        /// <summary>
        /// Exposed as a one-element sequence so a tree control can bind its root list; empty when
        /// the document has no tree.
        /// </summary>
        public IEnumerable<AnalysisViewModel> AnalysisTree => m_analysisTreeRoot == null ? Enumerable.Empty<AnalysisViewModel>() : new[] { m_analysisTreeRoot };

        public AnalysisViewModel AnalysisTreeRoot => m_analysisTreeRoot!;

        public IAnalysisViewModel ActivePresentationViewModel => m_activePresentationViewModel!;

        public Guid SelectedAnalysisId
        {
            get => m_selectedAnalysisId;
            set
            {
                // The early return needs an existing presentation view model, so assigning an
                // unchanged id still creates one when there is none yet.
                if (m_selectedAnalysisId == value && m_activePresentationViewModel != null)
                    return;
                m_selectedAnalysisId = value;
                foreach (var node in AllNodes())
                    node.IsSelected = node.AnalysisId == value;

                var information = m_dataModel.GetAnalysisInformation(value);
                // Only an analysis whose output includes Presentation becomes the document's
                // presentation analysis; selecting another analysis keeps the previous one.
                if (information != null && information.OutputCapabilities.HasFlag(AnalysisDataCapabilities.Presentation))
                    m_dataModel.PresentationAnalysisId = value;
                // Null when the analysis has no information or no view model is registered under
                // its name; ActivePresentationViewModel then returns null.
                m_activePresentationViewModel = CreateAnalysisViewModel(value, information);

                // AnalysisComment and IsActivePresentationBusy are computed from the selection and
                // the new view model, so they are notified too.
                OnPropertyChanged();
                OnPropertyChanged(nameof(ActivePresentationViewModel));
                OnPropertyChanged(nameof(AnalysisComment));
                OnPropertyChanged(nameof(IsActivePresentationBusy));
            }
        }

        public Guid PresentationAnalysisId
        {
            get => m_dataModel.PresentationAnalysisId;
            set => m_dataModel.PresentationAnalysisId = value;
        }

        public string AnalysisComment
        {
            get => GetAnalysisCommentById(SelectedAnalysisId);
            set
            {
                // Raises the change only when a different value was stored; see SetStoredText.
                if (SetAnalysisCommentBy(SelectedAnalysisId, value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Resolves every registered analysis information from the container on each read.
        /// </summary>
        public IEnumerable<IAnalysisInformation> AllAnalysisInformation => m_container.ResolveAll<IAnalysisInformation>();

        public bool UsesDiscontinuedSeries => m_dataModel.UsesDiscontinuedSeries;

        public bool UsesAlternativeSeries => m_dataModel.UsesAlternativeSeries;

        public bool HasRevisionWarning => m_dataModel.HasRevisionWarning;

        public bool IsMacroDocument => m_dataModel.IsMacroDocument;

        /// <summary>
        /// A new list is made on each read, so callers can change it without touching the data
        /// model.
        /// </summary>
        public ICollection<string> UnsuppressedDiscontinuedSeries => m_dataModel.UnsuppressedDiscontinuedSeries?.ToList() ?? new List<string>();

        public ICollection<string> UnsuppressedAlternativeSeries => m_dataModel.UnsuppressedAlternativeSeries?.ToList() ?? new List<string>();

        /// <summary>
        /// Pairs of primary name and region key, or null when the data model holds no settings.
        /// </summary>
        public IReadOnlyList<(string, string)>? RegionChangeSettings => m_dataModel.RegionChangeSettings?.Select(s => (s.PrimaryName, s.RegionKey)).ToList();

        public int ProgressPercentage
        {
            get => m_progressPercentage;
            private set => UpdateProperty(ref m_progressPercentage, value);
        }

        public bool CalculationInProgress
        {
            get => m_calculationInProgress;
            private set
            {
                // IsActivePresentationBusy derives from this flag, so it is notified along with
                // it.
                if (UpdateProperty(ref m_calculationInProgress, value))
                    OnPropertyChanged(nameof(IsActivePresentationBusy));
            }
        }

        /// <summary>
        /// Busy only while a calculation runs and the active view model reports that it is busy
        /// during calculation; false when there is no active view model.
        /// </summary>
        public bool IsActivePresentationBusy => CalculationInProgress && m_activePresentationViewModel?.IsBusyDuringCalculate == true;

        public bool ShowPresentationPropertiesCommandBar
        {
            get => m_showPresentationPropertiesCommandBar;
            set => UpdateProperty(ref m_showPresentationPropertiesCommandBar, value);
        }

        public bool IsForStyleSheet
        {
            get => m_isForStyleSheet;
            set => UpdateProperty(ref m_isForStyleSheet, value);
        }

        /// <summary>
        /// A document that embeds its series or lists, or that uses functions this user does not
        /// have, is not edited until it is unlocked.
        /// </summary>
        public bool IsLockedForEditing => m_dataModel.IsUsingMissingFunctions || m_dataModel.UsesEmbeddedSeries || m_dataModel.UsesEmbeddedLists;

        public HashSet<Guid> DisproportionateBarCharts => m_dataModel.DisproportionateBarCharts;

        public bool BarChartHint
        {
            get => m_dataModel.BarChartHint;
            set
            {
                // Compared first so that an unchanged value raises no notification.
                if (m_dataModel.BarChartHint == value)
                    return;
                m_dataModel.BarChartHint = value;
                OnPropertyChanged();
            }
        }

        public bool SupportsPinnedProperties { get; }

        public bool IsUpdatingFromCalculationResult => m_isUpdatingFromCalculationResult.IsClaimed;

        public bool WillIncludeNewSeriesAutomatically() => m_dataModel.WillIncludeNewSeriesAutomatically();

        #region Analysis tree

        public void InitializePresentation(bool selectPrimaryPresentation = true)
        {
            // The tree is rebuilt first so that the selection is resolved against the current
            // analyses.
            RebuildAnalysisTree();
            if (m_analysisTreeRoot == null)
                return;

            // Without the primary choice, the current selection is kept while it still exists;
            // otherwise the root is selected.
            if (!selectPrimaryPresentation)
            {
                SelectedAnalysisId = m_dataModel.Exists(m_selectedAnalysisId) ? m_selectedAnalysisId : m_analysisTreeRoot.AnalysisId!.Value;
                return;
            }

            // Order of choice: the stored presentation analysis if set and still present, then the
            // best one the data model finds, then the root.
            if (m_dataModel.PresentationAnalysisId != Guid.Empty && m_dataModel.Exists(m_dataModel.PresentationAnalysisId))
                SelectedAnalysisId = m_dataModel.PresentationAnalysisId;
            else if (m_dataModel.TryFindBestPresentationAnalysisId(out var analysisId, out _))
                SelectedAnalysisId = analysisId;
            else
                SelectedAnalysisId = m_analysisTreeRoot.AnalysisId!.Value;
        }

        /// <summary>
        /// Returns null when no node of the current tree has the id.
        /// </summary>
        public AnalysisViewModel GetAnalysisViewModel(Guid nodeId) => AllNodes().FirstOrDefault(n => n.AnalysisId == nodeId)!;

        public IAnalysisInformation GetAnalysisInformation(Guid analysisId) => m_dataModel.GetAnalysisInformation(analysisId)!;

        /// <summary>
        /// Null when the analysis has no information.
        /// </summary>
        public string GetAnalysisName(Guid analysisId) => GetAnalysisInformation(analysisId)?.DisplayName!;

        public string GetAnalysisDescription(Guid analysisId) => GetStoredText(analysisId, WellKnownAnalysisProperties.AnalysisDescription)!;

        /// <summary>
        /// Returns false when the text is unchanged or the analysis is unknown; otherwise the text
        /// is stored in its own undo step.
        /// </summary>
        public bool SetAnalysisDescription(Guid analysisId, string description) => SetStoredText(analysisId, WellKnownAnalysisProperties.AnalysisDescription, description, "Analysis description");

        public string GetAnalysisCommentById(Guid analysisId) => GetStoredText(analysisId, WellKnownAnalysisProperties.AnalysisComment)!;

        public bool SetAnalysisCommentBy(Guid analysisId, string comment) => SetStoredText(analysisId, WellKnownAnalysisProperties.AnalysisComment, comment, "Analysis comment");

        public Guid FindParentAnalysisId(Guid analysisId) => m_dataModel.FindParentAnalysisId(analysisId);

        public async Task AddAnalysisAfter(AnalysisViewModel target, IAnalysisInformation analysisInformation)
        {
            // The properties are built before the transaction opens; only adding, selecting and
            // styling fall inside it.
            var properties = CreateAnalysis(AnalysisAddOperation.AddAfter, analysisInformation);
            using (var transaction = BeginUndoTransaction("Add " + analysisInformation.DisplayName))
            {
                m_dataModel.AddAnalysisAfter(target.AnalysisId!.Value, new[] { properties });
                // Selecting the new analysis creates its presentation view model before the style
                // sheet is applied.
                SelectedAnalysisId = properties.Id;
                // Applying the style sheet opens a nested transaction; with this one still open it
                // adds no step of its own, so the add and the styling undo together.
                // ConfigureAwait(true) resumes on the captured context.
                await ApplyDefaultStyleSheetToPresentation(properties.Id, analysisInformation).ConfigureAwait(true);
                transaction.Commit();
            }
        }

        public async Task InsertAnalysisBefore(AnalysisViewModel target, IAnalysisInformation analysisInformation)
        {
            var properties = CreateAnalysis(AnalysisAddOperation.Insert, analysisInformation);
            using (var transaction = BeginUndoTransaction("Insert " + analysisInformation.DisplayName))
            {
                m_dataModel.InsertAnalysisBefore(target.AnalysisId!.Value, properties);
                SelectedAnalysisId = properties.Id;
                await ApplyDefaultStyleSheetToPresentation(properties.Id, analysisInformation).ConfigureAwait(true);
                transaction.Commit();
            }
        }

        public void RemoveAnalysis(AnalysisViewModel target, bool removeChildren = false)
        {
            // The parent is looked up before the removal, while the analysis is still in the tree.
            var parentId = FindParentAnalysisId(target.AnalysisId!.Value);
            InTransaction("Remove " + target.AnalysisName, () =>
            {
                // With removeChildren the whole branch is pruned; otherwise RemoveAnalysis is
                // called for this analysis alone.
                if (removeChildren)
                    m_dataModel.PruneAnalysisBranch(target.AnalysisId.Value);
                else
                    m_dataModel.RemoveAnalysis(target.AnalysisId.Value);
            });
            // The selection moves to the parent only when the selected analysis no longer exists;
            // Guid.Empty means there is no parent to move to.
            if (!m_dataModel.Exists(m_selectedAnalysisId) && parentId != Guid.Empty)
                SelectedAnalysisId = parentId;
        }

        public void MoveAnalysisUp(AnalysisViewModel target) => InTransaction("Move analysis up", () => m_dataModel.MoveAnalysisBranchUp(target.AnalysisId!.Value));

        public void Move(AnalysisViewModel target, AnalysisViewModel source, bool before) => InTransaction("Move analysis", () => m_dataModel.Move(target.AnalysisId!.Value, source.AnalysisId!.Value, before));

        public void DuplicateAnalysis(AnalysisViewModel target) => InTransaction("Duplicate analysis", () => m_dataModel.DuplicateAnalysisBranch(target.AnalysisId!.Value));

        /// <summary>
        /// Puts the analysis and the analyses below it on the clipboard as their analysis properties,
        /// with the document they were copied from.
        /// </summary>
        public void CopyAnalysisToClipboard(AnalysisViewModel target, Mri path)
        {
            var branch = new XElement(BranchName, SaveBranch(target));
            // The Source attribute is written only when a path is given.
            if (path != null)
                branch.SetAttributeValue("Source", path.ToString());
            var data = new DataObject();
            // Stored as unformatted XML text under the private format, where ReadClipboardBranch
            // reads it back.
            data.SetData(AnalysisClipboardFormat, branch.ToString(SaveOptions.DisableFormatting));
            m_clipboard.SetClipboardDataObject(data);
        }

        /// <summary>
        /// True when the clipboard holds a copied analysis that takes what the parent gives as input.
        /// </summary>
        public bool HasCompatibleAnalysisPropertiesOnClipboard(AnalysisDataCapabilities parentCapabilities)
        {
            var branch = ReadClipboardBranch();
            // Without an Analysis element under the branch, nothing compatible is on the
            // clipboard.
            if (branch?.Element(AnalysisName) is not { } root)
                return false;
            // The branch's root is loaded under a throwaway id only to look up which analysis it
            // is.
            var information = m_dataModel.GetAnalysisInformation(LoadAnalysis(root, Guid.NewGuid()));
            // Capabilities are flags, and one flag shared by the analysis' input and the parent's
            // output is enough. Example: input A|B against parent A gives A, nonzero, so true.
            return information != null && (information.InputCapabilities & parentCapabilities) != 0;
        }

        public void PasteAnalysisFromClipboard(AnalysisViewModel destinationParentAnalysis)
        {
            if (ReadClipboardBranch()?.Element(AnalysisName) is not { } root)
                return;
            // The whole branch is pasted as one undo step.
            InTransaction("Paste analysis", () => PasteBranch(destinationParentAnalysis.AnalysisId!.Value, root));
        }

        private IEnumerable<XElement> SaveBranch(AnalysisViewModel node)
        {
            // Each Analysis element holds the serialized property store first, then the elements
            // of its children, built recursively.
            yield return new XElement(AnalysisName,
                AnalysisProperties.SerializeAnalysisProperties(m_dataModel.GetAnalysisProperties(node.AnalysisId!.Value).ManuscriptPropertyStore, m_dataModel.Converter),
                node.Children.SelectMany(SaveBranch));
        }

        private void PasteBranch(Guid parentId, XElement element)
        {
            // Every pasted analysis gets a new id, so the pasted copies do not reuse the ids they
            // were copied from.
            var properties = LoadAnalysis(element, Guid.NewGuid());
            // The analysis is added through AddAnalysisAfter with the parent's id; its children
            // are then pasted with the new analysis as their parent.
            m_dataModel.AddAnalysisAfter(parentId, new[] { properties });
            foreach (var child in element.Elements(AnalysisName))
                PasteBranch(properties.Id, child);
        }

        private static AnalysisProperties LoadAnalysis(XElement element, Guid id)
            => new AnalysisProperties(id, AnalysisProperties.DeserializeAnalysisProperties(element.Elements().First(e => e.Name != AnalysisName)));

        private XElement? ReadClipboardBranch()
        {
            // Returns null when the clipboard has no data object, lacks the format, or holds the
            // format as something other than a string.
            var data = m_clipboard.GetClipboardDataObject(true);
            if (data == null || !data.GetDataPresent(AnalysisClipboardFormat))
                return null;
            return data.GetData(AnalysisClipboardFormat) is string xml ? XElement.Parse(xml) : null;
        }

        private AnalysisProperties CreateAnalysis(AnalysisAddOperation operation, IAnalysisInformation analysisInformation)
        {
            // The analysis setup gets the add operation and the current database language.
            var properties = DataModel.CreateNewAnalysis(analysisInformation.AnalysisName);
            analysisInformation.SetupAnalysisProperties(operation, properties, m_languageAccessor().Language);
            return properties;
        }

        private void RebuildAnalysisTree()
        {
            // Expanded ids are collected from the old nodes before they are replaced, so a rebuild
            // keeps expansion; the selection is taken from m_selectedAnalysisId.
            var expanded = new HashSet<Guid>(AllNodes().Where(n => n.IsExpanded).Select(n => n.AnalysisId!.Value));
            m_analysisTreeRoot = m_dataModel.AnalysisTreeRoot == null ? null : CreateNode(m_dataModel.AnalysisTreeRoot, null, expanded);
            OnPropertyChanged(nameof(AnalysisTree));
            OnPropertyChanged(nameof(AnalysisTreeRoot));
            AnalysisTreeChanged?.Invoke(this, EventArgs.Empty);
        }

        private AnalysisViewModel CreateNode(AnalysisTreeNode node, AnalysisViewModel? parent, HashSet<Guid> expanded)
        {
            // The root is always expanded, other nodes only if they were expanded before. Each
            // child is built with this node as its parent, and its return value is not used here.
            var viewModel = new AnalysisViewModel(this, node.AnalysisId, node.AnalysisInformation, parent!)
            {
                IsExpanded = parent == null || expanded.Contains(node.AnalysisId),
                IsSelected = node.AnalysisId == m_selectedAnalysisId,
                IsPrimaryPresentation = node.AnalysisId == m_dataModel.PrimaryAnalysisId,
            };
            foreach (var child in node.Children)
                CreateNode(child, viewModel, expanded);
            return viewModel;
        }

        private IEnumerable<AnalysisViewModel> AllNodes()
            => m_analysisTreeRoot == null ? Enumerable.Empty<AnalysisViewModel>() : new[] { m_analysisTreeRoot }.SelectRecursive(n => n.Children);

        /// <summary>
        /// The view model registered under the analysis' name, initialized on this manuscript; null
        /// for an analysis that has none.
        /// </summary>
        private IAnalysisViewModel? CreateAnalysisViewModel(Guid analysisId, IAnalysisInformation? information)
        {
            // The view model is resolved by a named registration equal to the analysis name.
            if (information == null || !m_container.IsRegistered<IAnalysisViewModel>(information.AnalysisName))
                return null;
            var viewModel = m_container.Resolve<IAnalysisViewModel>(information.AnalysisName);
            // Initialize receives the analysis id and this manuscript.
            viewModel.Initialize(analysisId, this, false);
            return viewModel;
        }

        /// <summary>
        /// Null when the analysis is unknown or the property is not stored.
        /// </summary>
        private string? GetStoredText(Guid analysisId, string propertyName)
            => m_dataModel.TryGetAnalysisProperties(analysisId, out var properties) ? properties.GetProperty<string?>(propertyName, null, null) : null;

        private bool SetStoredText(Guid analysisId, string propertyName, string? text, string description)
        {
            // Empty text is stored as null, so a cleared text and one never set compare equal.
            if (string.IsNullOrEmpty(text))
                text = null;
            // Returns false without opening a transaction when the analysis is missing or the text
            // is already stored.
            if (!m_dataModel.TryGetAnalysisProperties(analysisId, out var properties) || GetStoredText(analysisId, propertyName) == text)
                return false;
            InTransaction(description, () =>
            {
                properties.StoreProperty(propertyName, text);
                // The changed properties are handed back to the data model inside the transaction,
                // so the commit sees the difference in the snapshot.
                m_dataModel.UpdateManuscriptProperties(properties);
            });
            return true;
        }

        #endregion

        #region Calculation

        /// <summary>
        /// Always passes CancellationToken.None, so a calculation started here cannot be cancelled
        /// through this call.
        /// </summary>
        public Task CalculateAsync(CalculationContext calculationContext) => m_dataModel.CalculateAsync(calculationContext, CancellationToken.None);

        public FullReadOnlyCalculationResult GetCalculationResult(Guid analysisId) => m_dataModel.GetCalculationResult(analysisId)!;

        /// <summary>
        /// The lists that the analysis gets as input: those of its parent's result.
        /// </summary>
        public ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult GetInputListCalculationResult(Guid analysisId)
            => m_dataModel.GetCalculationResult(FindParentAnalysisId(analysisId))?.Lists!;

        private void OnCalculationsCompleted()
        {
            CalculationInProgress = false;
            // Set to 100 on completion, whatever progress was last reported.
            ProgressPercentage = 100;
            // These properties only read the data model and raise no notification of their own, so
            // they are raised after each calculation.
            OnPropertyChanged(nameof(UsesDiscontinuedSeries));
            OnPropertyChanged(nameof(UsesAlternativeSeries));
            OnPropertyChanged(nameof(UnsuppressedDiscontinuedSeries));
            OnPropertyChanged(nameof(UnsuppressedAlternativeSeries));
            OnPropertyChanged(nameof(HasRevisionWarning));
            OnPropertyChanged(nameof(IsMacroDocument));
            OnPropertyChanged(nameof(IsLockedForEditing));
        }

        public Task<IReadOnlyCollection<string>> GetUsedTimeSeries(EntitySourceFilter filter, CancellationToken cancellationToken)
            => m_dataModel.GetUsedEntityNames("TimeSeries", filter, null, cancellationToken);

        #endregion

        #region Properties from the view properties

        public void PropertiesChanged(Guid analysisId, object record, string propertyName, string? changeDescription = null, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
        {
            // Ignored while a calculation result is relayed; see
            // m_isUpdatingFromCalculationResult.
            if (IsUpdatingFromCalculationResult)
                return;
            var properties = m_dataModel.GetAnalysisProperties(analysisId);
            string? description;
            // A null property name stores the whole record and names the step by
            // changeDescription; otherwise StoreRecordProperty returns a description, or null when
            // nothing changed.
            if (propertyName == null)
                description = properties.StoreNestedRecord(record, m_dataModel.Converter, variables) ? changeDescription : null;
            else
                description = properties.StoreRecordProperty(record, propertyName, m_dataModel.Converter, variables);
            if (description != null)
                InTransaction(changeDescription ?? description, () => m_dataModel.UpdateManuscriptProperties(properties));
        }

        /// <summary>
        /// The path names the nested records from the analysis down to the one that changed; each is
        /// stored under its name in the one above it, the innermost first.
        /// </summary>
        public void PropertiesChanged(Guid analysisId, IReadOnlyCollection<string> propertyPath, IReadOnlyCollection<object> recordsInPath, object record, string propertyName, string? changeDescription = null, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
        {
            // An empty path means the record belongs to the analysis itself, which the other
            // overload handles.
            if (propertyPath == null || propertyPath.Count == 0)
            {
                PropertiesChanged(analysisId, record, propertyName, changeDescription, variables);
                return;
            }
            if (IsUpdatingFromCalculationResult)
                return;

            var properties = m_dataModel.GetAnalysisProperties(analysisId);
            var path = new Stack<AnalysisChannelProperties>();
            ManuscriptPropertiesBase current = properties;
            // Each level's store is read from the level above; a missing value or one that is not
            // a search tree starts from an empty store. The stack ends with the innermost record
            // on top.
            foreach (var name in propertyPath)
            {
                current.ManuscriptPropertyStore.TryGetValue(name, out var store);
                var nested = new AnalysisChannelProperties(name, store as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty);
                path.Push(nested);
                current = nested;
            }

            // The innermost level takes the change; an empty property name stores the whole
            // record.
            var target = path.Pop();
            var description = string.IsNullOrEmpty(propertyName)
                ? (target.StoreNestedRecord(record, m_dataModel.Converter, variables) ? changeDescription ?? string.Empty : null)
                : target.StoreRecordProperty(record, propertyName, m_dataModel.Converter, variables);
            if (description == null)
                return;

            // Working outward, each level stores the one below it under that one's Id, with an
            // empty store written as null. Example: for path [A, B], B takes the change, A stores
            // B, and then the analysis properties store A.
            while (path.Count > 0)
            {
                var parent = path.Pop();
                parent.StoreProperty(target.Id, target.ManuscriptPropertyStore.IsEmpty ? null : target.ManuscriptPropertyStore);
                target = parent;
            }
            // After the loop, target is the outermost level, which goes into the analysis
            // properties.
            properties.StoreProperty(target.Id, target.ManuscriptPropertyStore.IsEmpty ? null : target.ManuscriptPropertyStore);
            InTransaction(changeDescription ?? description, () => m_dataModel.UpdateManuscriptProperties(properties));
        }

        public void ChannelPropertiesChanged(Guid analysisId, object sender, IStandardChannelView channel, string propertyName, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
        {
            if (IsUpdatingFromCalculationResult)
                return;
            var properties = m_dataModel.GetAnalysisProperties(analysisId);
            // Settings are keyed by the channel's AnalysisChannelId and created when none exist
            // yet.
            var channelProperties = properties.GetOrCreateChannelProperties(channel.AnalysisChannelId);
            // A null property name stores the whole channel record under a fixed description; null
            // from either store means nothing changed.
            var description = propertyName == null
                ? (channelProperties.StoreRecord(channel, m_dataModel.Converter, variables) ? "Channel properties" : null)
                : channelProperties.StoreRecordProperty(channel, propertyName, m_dataModel.Converter, variables);
            if (description == null)
                return;
            // The channel settings are put back into the analysis properties, which the data model
            // then receives in one undo step.
            properties.StoreChannelProperties(channelProperties);
            InTransaction(description, () => m_dataModel.UpdateManuscriptProperties(properties));
        }

        public void RemoveChannelProperties(Guid analysisId, IStandardChannelView channelProperties, string description)
        {
            var properties = m_dataModel.GetAnalysisProperties(analysisId);
            // Nothing happens when the channel has no stored settings.
            if (properties.GetChannelProperties(channelProperties.AnalysisChannelId) is not { } stored)
                return;
            properties.RemoveChannelSettings(stored);
            InTransaction(description, () => m_dataModel.UpdateManuscriptProperties(properties));
        }

        /// <summary>
        /// A property that takes its value from a document variable (its source property names the
        /// variable) is the user's own once edited: the source is cleared in a transaction that the
        /// caller commits with the edit. Null when the property has no source set.
        /// </summary>
        public IUndoTransaction? MaybeClearSourcePropertyFor(Guid analysisId, IReadOnlyList<string> propertyPath, object record, string propertyName)
        {
            if (IsUpdatingFromCalculationResult || record == null || string.IsNullOrEmpty(propertyName))
                return null;
            // The source property is looked up by name through reflection on the record's runtime
            // type; null when there is no such property.
            var sourceName = ManuscriptPropertiesBase.GetSourcePropertyName(record, propertyName);
            var sourceProperty = sourceName == null ? null : record.GetType().GetProperty(sourceName);
            if (sourceProperty == null || sourceProperty.GetValue(record) == null)
                return null;
            // The transaction is left open and returned. Until the caller commits or disposes it,
            // the depth stays above zero, so the caller's own transactions nest in it and the
            // cleared source and the edit become one step.
            var transaction = BeginUndoTransaction("Clear variable");
            sourceProperty.SetValue(record, null);
            return transaction;
        }

        public void ApplyAnalysisVariables(Guid id, Type type, Dictionary<string, DocumentVariable> lookup, IConverter converter)
        {
            var properties = m_dataModel.GetAnalysisProperties(id);
            var original = properties.ManuscriptPropertyStore;
            ManuscriptUtilities.ApplyVariables(type, properties, lookup, converter);
            // A change is detected by the store being a different instance after the variables
            // were applied; an untouched store records no step.
            if (!ReferenceEquals(original, properties.ManuscriptPropertyStore))
                InTransaction("Apply variables", () => m_dataModel.UpdateManuscriptProperties(properties));
        }

        #endregion

        #region Series and lists

        public void AddExpressions(IEnumerable<IEntityIdentifier> expressions, bool force)
        {
            // No undo transaction is opened here; each expression is added as a series list
            // channel holding its primary name.
            foreach (var expression in expressions)
                m_dataModel.AddDataSeriesToDocument(new SeriesListChannelProperties { SeriesExpression = expression.PrimaryName }, force);
        }

        public void AddTemplateExpressions(IEnumerable<IEntityIdentifier> expressions, AddOption options)
            => m_dataModel.AddExpressionsToTemplate(expressions.Select(e => e.PrimaryName).ToList(), options);

        public IEnumerable<string> GetTemplateIdentidiers() => m_dataModel.GetTemplateIdentifiers();

        public void CreateChildLists(IEnumerable<ListProperties> lists)
        {
            foreach (var list in lists)
                m_dataModel.CreateChildList(list);
        }

        /// <summary>
        /// Writes the macro's expression in its place in the series list's channels.
        /// </summary>
        public Task ReplaceMacro(string macro, string expression)
        {
            var root = m_dataModel.GetAnalysisTreeRootOrThrow().AnalysisId;
            var properties = m_dataModel.GetAnalysisProperties(root);
            var changed = false;
            // ToList copies the channels first, since the loop stores channels back into the same
            // properties.
            foreach (var channel in properties.Channels.ToList())
            {
                var record = channel.LoadRecord<SeriesListChannelProperties>(m_dataModel.Converter);
                // The comparison is ordinal, so matching is case sensitive and culture
                // independent.
                if (record.SeriesExpression == null || !record.SeriesExpression.Contains(macro, StringComparison.Ordinal))
                    continue;
                // Every occurrence is replaced. Example: macro "%M" and expression "X" turn
                // "%M+%M" into "X+X".
                record.SeriesExpression = record.SeriesExpression.Replace(macro, expression, StringComparison.Ordinal);
                channel.StoreRecordProperty(record, nameof(SeriesListChannelProperties.SeriesExpression), m_dataModel.Converter);
                properties.StoreChannelProperties(channel);
                changed = true;
            }
            // All changed channels are recorded as one undo step; when none changed, no step is
            // added.
            if (changed)
                InTransaction("Replace macro", () => m_dataModel.UpdateManuscriptProperties(properties));
            // The work is done synchronously, and an already completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Puts the matched series in place of the ones the map names (or beside them, as duplicates)
        /// in the series list, and keeps the region changes with the document.
        /// </summary>
        public async Task<IReadOnlyCollection<ISeriesDuplicationResult>> StoreMatchedSeriesInDocument(SeriesListReplacementDefinition replacementDefinition)
        {
            var root = m_dataModel.GetAnalysisTreeRootOrThrow().AnalysisId;
            var properties = m_dataModel.GetAnalysisProperties(root);
            var results = new List<ISeriesDuplicationResult>();
            // One transaction spans both awaits and the region settings, so the whole replacement
            // undoes as one step; the using disposes it if a step throws.
            using var transaction = BeginUndoTransaction(replacementDefinition.TransactionDescription ?? "Replace series");
            bool changed;
            if (replacementDefinition.CreateDuplicatesOfReplacements)
            {
                // Duplicates are made beside the mapped series; the result is returned to the
                // caller, and its success decides whether the properties are stored.
                var result = await m_dataModel.ResolveRelativeReferences.ReplaceSeriesAsDuplicates(properties, replacementDefinition.CodeReplacementMap, replacementDefinition.ChannelsIds!, CancellationToken.None).ConfigureAwait(true);
                results.Add(result);
                changed = result.Successful;
            }
            else
            {
                // Each map key is wrapped in an ItemIdentifier with null as its second argument;
                // on this path results stays empty.
                var map = replacementDefinition.CodeReplacementMap.ToDictionary(p => new ItemIdentifier(p.Key, null), p => p.Value);
                changed = await m_dataModel.ResolveRelativeReferences.ReplaceSeries(properties, map, replacementDefinition.ChannelsIds!, false, false, null, CancellationToken.None).ConfigureAwait(true);
            }
            // UpdateManuscriptProperties is called directly because the transaction is already
            // open.
            if (changed)
                m_dataModel.UpdateManuscriptProperties(properties);
            // The region settings are stored even when no series changed; each replacement gives a
            // name and a region key.
            m_dataModel.StoreKeyMetaChangeSettings(replacementDefinition.Replacements.Select(r => (r.Name, r.RegionKey!)).ToList());
            transaction.Commit();
            return results;
        }

        public IDocumentDataStoreDefinition CreateDocumentDataStoreDefinition(AnalysisViewModel analysis, Controls.SeriesGridControl.CopySpecialInstruction instruction)
        {
            // The analysis id is written in "D" format (hyphenated groups), next to the whole
            // document as XML.
            return new DocumentDataStoreDefinition
            {
                AnalysisId = analysis.AnalysisId!.Value.ToString("D"),
                DocumentXml = m_dataModel.SaveToXmlDocument(null),
            };
        }

        /// <summary>
        /// Drops the function definitions kept with the document, so that it uses the user's own.
        /// </summary>
        public void UnlockMissingFunctions()
        {
            // The root analysis' properties hold the function definitions; storing null removes
            // them.
            var properties = m_dataModel.GetAnalysisProperties(m_dataModel.GetAnalysisTreeRootOrThrow().AnalysisId);
            properties.StoreProperty(Manuscript.PropertyItems.UsedFunctionProperties, null);
            InTransaction("Unlock functions", () => m_dataModel.UpdateManuscriptProperties(properties));
        }

        public Task UnlockEmbeddedData()
        {
            // Done synchronously in one undo step; the returned task is already complete.
            InTransaction("Unlock embedded data", () => m_dataModel.ClearEmbeddedData());
            return Task.CompletedTask;
        }

        #endregion

        #region Style sheets

        public void ApplyAnalysisStyleSheet(AnalysisStyleSheet styleSheet, IReadOnlyCollection<Guid> analysisIds, bool unpinProperties, bool excludeVariables)
        {
            // All analyses are styled in one step; Commit records a step only when the snapshot
            // changed.
            InTransaction("Apply style sheet", () =>
            {
                foreach (var analysisId in analysisIds)
                    styleSheet.Apply(m_dataModel, analysisId, unpinProperties, excludeVariables);
            });
        }

        public void ApplyAnalysisStyleSheet(AnalysisStyleSheet styleSheet, bool unpinProperties, bool excludeVariables)
            => ApplyAnalysisStyleSheet(styleSheet, new[] { SelectedAnalysisId }, unpinProperties, excludeVariables);

        public void ApplyAnalysisStyleSheetToAllChartsInDocument(AnalysisStyleSheet styleSheet, bool unpinProperties, bool excludeVariables, IEnumerable<Guid>? excludeCharts = null)
        {
            // Analyses in excludeCharts are left out; null excludes nothing.
            var excluded = new HashSet<Guid>(excludeCharts ?? Enumerable.Empty<Guid>());
            ApplyAnalysisStyleSheet(styleSheet, m_dataModel.GetAllChartTreeNodes().Select(n => n.AnalysisId).Where(id => !excluded.Contains(id)).ToList(), unpinProperties, excludeVariables);
        }

        public async Task ApplyDefaultStyleSheet(Guid analysisId, CancellationToken cancellationToken)
        {
            var styleSheet = await m_styleSheetRepository().LoadDefaultStyleSheet(cancellationToken).ConfigureAwait(true);
            // When the repository has no default style sheet, nothing is applied.
            if (styleSheet != null)
                ApplyAnalysisStyleSheet(styleSheet, new[] { analysisId }, false, false);
        }

        public async Task ApplyDefaultStyleSheet(CancellationToken token = default)
        {
            var styleSheet = await m_styleSheetRepository().LoadDefaultStyleSheet(token).ConfigureAwait(true);
            if (styleSheet != null)
                ApplyAnalysisStyleSheetToAllChartsInDocument(styleSheet, false, false);
        }

        private Task ApplyDefaultStyleSheetToPresentation(Guid analysisId, IAnalysisInformation information)
            => information.OutputCapabilities.HasFlag(AnalysisDataCapabilities.Presentation) ? ApplyDefaultStyleSheet(analysisId, CancellationToken.None) : Task.CompletedTask;

        #endregion

        #region Undo

        /// <summary>
        /// Opens an undo step: what changes in the manuscript until the outermost transaction is
        /// committed is undone as one step.
        /// </summary>
        public IUndoTransaction BeginUndoTransaction(string description) => new UndoTransaction(this, description);

        /// <summary>
        /// The IStyleSheetTarget view opens its own transaction type on this manuscript.
        /// </summary>
        ManuscriptViewModelUndoTransaction IStyleSheetTarget.BeginUndoTransaction(string description) => new ManuscriptViewModelUndoTransaction(this, description);

        private void InTransaction(string description, Action change)
        {
            // If change throws, disposal ends the transaction without recording a step; after
            // Commit, disposal does nothing.
            using var transaction = BeginUndoTransaction(description);
            change();
            transaction.Commit();
        }

        /// <summary>
        /// One level of the nesting counted in m_transactionDepth; Commit or Dispose ends it once.
        /// </summary>
        private sealed class UndoTransaction : IUndoTransaction
        {
            private readonly ManuscriptViewModel m_owner;
            private readonly string m_description;
            /// <summary>
            /// Set only in the outermost transaction; nested ones leave it null and never add a
            /// step.
            /// </summary>
            private readonly AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot? m_snapshot;
            private bool m_done;

            public UndoTransaction(ManuscriptViewModel owner, string description)
            {
                m_owner = owner;
                m_description = description;
                // Post-increment compares the depth before it rises, so only the first open
                // transaction captures the snapshot.
                if (owner.m_transactionDepth++ == 0)
                    m_snapshot = owner.m_dataModel.GetAnalysisPropertiesTreeSnapshot();
            }

            public void Commit()
            {
                // A second Commit, or a Commit after Dispose, does nothing.
                if (m_done)
                    return;
                // The depth is lowered before the comparison.
                End();
                // A step is added only when the outermost transaction sees a snapshot different
                // from the one taken at its start; the step holds the earlier state.
                if (m_snapshot != null && m_snapshot != m_owner.m_dataModel.GetAnalysisPropertiesTreeSnapshot())
                    m_owner.m_undoManager().Add(new SnapshotUndoUnit(m_owner.m_dataModel, m_snapshot, m_description));
            }

            public void Dispose()
            {
                // Dispose without Commit only closes the transaction: changes already made stay
                // and no step is recorded.
                if (!m_done)
                    End();
            }

            private void End()
            {
                m_done = true;
                m_owner.m_transactionDepth--;
            }
        }

        /// <summary>
        /// Undoes a step by restoring the manuscript as it was before it; the step it adds back is
        /// the redo.
        /// </summary>
        private sealed class SnapshotUndoUnit : IUndoUnit
        {
            private readonly ManuscriptDataModel m_dataModel;
            private readonly AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot m_snapshot;

            public SnapshotUndoUnit(ManuscriptDataModel dataModel, AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot, string description)
            {
                m_dataModel = dataModel;
                m_snapshot = snapshot;
                Description = description;
            }

            public string Description { get; }

            public void Execute(IUndoManager undoManager)
            {
                // The current state is captured before restoring, and the unit added with it
                // reverses this one: undo adds the redo, and running that adds an undo again.
                var current = m_dataModel.GetAnalysisPropertiesTreeSnapshot();
                m_dataModel.RestoreAnalysisPropertiesTreeSnapshot(m_snapshot);
                undoManager.Add(new SnapshotUndoUnit(m_dataModel, current, Description));
            }

            public void OnNextAdd()
            {
            }
        }

        #endregion
    }
}
