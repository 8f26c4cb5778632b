/*
 * Holds the state behind one embedded document's channel grid. Initialize binds a document data
 * store and a manuscript data model, picks an analysis and starts an asynchronous calculation.
 * When that calculation completes, SelectChannelsFromCalculationResult rebuilds the visible rows:
 * stored channel settings come first, and new result channels are appended after them. Rows are
 * shown either as flat channels, as collapsible list groups, or as matrix rows and columns. Edits
 * to a row's inclusion or scale flow through ChannelViewChanged into StoreChannelSettings, which
 * writes the model XML and the settings back to the data store. The class also supplies and
 * applies discontinued-series replacements through IDiscontinuedSeriesReplacer.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Formula;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using DiscontinuedEntitiesResult =
    ZallaRen.WpfClient.Modules.DiscontinuedEntities.DiscontinuationEntityResult;
using MatrixResult = ZallaRen.Analytics.Analyses.MatrixResult;

#endregion

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    public sealed partial class SingleDocumentViewModel : ViewModelBase, IDiscontinuedSeriesReplacer
    {
        /// <summary>
        /// Resolves analysis view models and display descriptions by id. Initialize gives it the
        /// data model before any lookup is made.
        /// </summary>
        private readonly IManuscriptDataChannelLocator m_channelLocator;
        private readonly ILogger m_logger;
        private readonly IErrorSink m_errorSink;
        private readonly IConverter m_converter;
        private readonly RecordFactory m_factory;
        /// <summary>
        /// The rows bound to the grid. In grouped view these are list header rows plus any members
        /// of expanded lists. Blank rows are included. The instance is only cleared and refilled,
        /// never replaced, so FillDownHandler keeps pointing at the live collection.
        /// </summary>
        public ObservableCollection<ChannelViewModel> VisibleChannels { get; } = new();
        /// <summary>
        /// Refilled on each non-matrix rebuild with the visible non-blank rows whose Id is absent
        /// from the channel state passed to Initialize.
        /// </summary>
        public MultipleChangeObservableCollection<ChannelViewModel> NonBlankNewChannels { get; } = new();

        /// <summary>
        /// Every row built from the calculation result, including blank rows and members of
        /// collapsed lists, but not list headers. ListItems reads its members from here.
        /// </summary>
        private readonly ObservableCollection<ChannelViewModel> m_calculationResultChannels = new();
        private AnalysisViewModel m_analysis;
        private ManuscriptDataModel m_dataModel;
        /// <summary>
        /// Stays false until the first CalculationsCompleted, so earlier rebuild requests, such as
        /// one caused by selecting an analysis during Initialize, do nothing.
        /// </summary>
        private bool m_isCalculated;
        private IDocumentDataStoreDefinition m_dataStore;
        /// <summary>
        /// The channel state passed to Initialize. It is used to detect newly appearing channels
        /// and to prune matrix settings whose column labels have disappeared.
        /// </summary>
        private IReadOnlyCollection<ChannelViewModel> m_currentChannelState;
        /// <summary>
        /// Set from the matrix result in CreateMatrixView. When it is true, row series are hidden
        /// and StoreChannelSettings mirrors every column as a row setting.
        /// </summary>
        private bool m_isCrossMatrix;
        /// <summary>
        /// Stays false through the first completed calculation, during which document-change
        /// warnings are only cleared. Later completions may raise them.
        /// </summary>
        private bool m_hasInitializedOnce;
        /// <summary>
        /// Claimed while ChannelViewChanged pushes a list header's value down to its members. The
        /// members' own change events then return early instead of recursing.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new();

        /// <summary>
        /// Calculation results carry no alternative series (ManuscriptDataModel counts none either),
        /// so none are offered or suppressed here.
        /// </summary>
        private static readonly IReadOnlyCollection<(string Name, string ProviderName)> NoAlternativeSeries = Array.Empty<(string Name, string ProviderName)>();

        /// <summary>
        /// Only stores dependencies; the view model stays unusable until Initialize supplies a data
        /// store and a data model.
        /// </summary>
        public SingleDocumentViewModel(ILogger logger,
                                       IManuscriptDataChannelLocator channelLocator,
                                       IErrorSink errorSink,
                                       IConverter converter,
                                       RecordFactory recordFactory)
        {
            m_factory = recordFactory;
            m_channelLocator = channelLocator;
            m_logger = logger;
            m_errorSink = errorSink;
            m_converter = converter;
            FillDownHandler = new SimpleFillDownHandler<ChannelViewModel>(VisibleChannels);
        }

        /// <summary>
        /// Recomputed from the model's unsuppressed discontinued series after each calculation, and
        /// set to false once Replace handles that kind.
        /// </summary>
        [ObservableProperty]
        public partial bool UsesDiscontinuedSeries { get; set; }

        [ObservableProperty]
        public partial bool UsesAlternativeSeries { get; set; }

        public Mri? SourceDocumentMri { get; private set; }

        public SimpleFillDownHandler<ChannelViewModel> FillDownHandler { get; }

        /// <summary>
        /// Must run before anything else, because most members dereference the data store, the data
        /// model or the selected analysis. The analysis is selected before the calculation starts,
        /// so the result can be matched to it. AnalysisTree is built afterwards, once the data
        /// store holds the chosen analysis id, so that the matching tree node gets marked selected.
        /// </summary>
        public void Initialize(IDocumentDataStoreDefinition dataStore,
                              ManuscriptDataModel dataModel,
                              Mri? sourceDocumentMri,
                              IReadOnlyCollection<ChannelViewModel> currentChannelState)
        {
            m_dataStore = dataStore ?? throw new ArgumentNullException(nameof(dataStore));
            m_dataModel = dataModel ?? throw new ArgumentNullException(nameof(dataModel));
            // Cleared while loading. At the end it is set again, and only when a linked document's
            // stored analysis id could not be resolved.
            WarnForDocumentChanges = false;
            if (m_logger.IsDebugEnabled)
            {
                m_logger.LogDebug($"Loading document {dataStore.DocumentName}");
            }

            SourceDocumentMri = sourceDocumentMri;
            Name = dataStore.DocumentName;
            IsLinked = dataStore.IsLinked;
            IsMatrix = dataStore.OutputSeriesType == AnalysisDataCapabilities.Matrix;
            m_currentChannelState = currentChannelState;
            m_channelLocator.SetDataModel(m_dataModel);
            var analysisFound = SelectAnalysis(m_dataStore.AnalysisId);
            // Cleared in the finally block of CalculationsCompleted.
            IsBusy = true;
            if (m_analysis != null)
            {
                // Subscribed before the calculation starts, so the completion event cannot be
                // missed. The handler unsubscribes itself, so each Initialize leads to a single
                // rebuild.
                m_dataModel.CalculationsCompleted += CalculationsCompleted;
                // Not awaited; exceptions are swallowed and logged through IgnoreExceptions, and
                // results arrive through the CalculationsCompleted event instead.
                m_dataModel.CalculateAsync(new CalculationContext(CachePreference.DownloadIfOlder), CancellationToken.None).IgnoreExceptions(m_logger);
            }

            // Building the tree assigns SelectedAnalysis for the matching node. Through
            // OnPropertyChanged, that assignment selects the analysis again and refreshes the
            // series-type options, but the channel rebuild is skipped because no calculation has
            // completed yet.
            AnalysisTree = GetAvailableAnalysis();

            // This value is only kept by a later CalculationsCompleted once m_hasInitializedOnce
            // is set; the first completion clears it.
            WarnForDocumentChanges = !analysisFound && IsLinked;
        }

        [ObservableProperty]
        public partial bool WarnForDocumentChanges { get; private set; }

        /// <summary>
        /// Assigned only in CalculationsCompleted, for the two document-change cases; nothing in
        /// this class clears it.
        /// </summary>
        [ObservableProperty]
        public partial string ErrorText { get; private set; }

        [ObservableProperty]
        public partial bool IsMatrix { get; private set; }

        /// <summary>
        /// Starts true. Each rebuild recomputes it from whether any channels or matrix rows exist.
        /// </summary>
        [ObservableProperty]
        public partial bool HasResults { get; private set; } = true;

        /// <summary>
        /// Returns false only when a non-empty id is given but the locator does not know it. In
        /// that case, and for an empty or null id, it falls back to the locator's default analysis.
        /// It then climbs to parent analyses until one offers time-series, ordinal or matrix
        /// output, or until the root is reached. The chosen id is written back to the data store,
        /// and the analysis name and CalculationResult are refreshed. A non-empty id that is not
        /// GUID text makes new Guid throw FormatException.
        /// </summary>
        private bool SelectAnalysis(string analysisId)
        {
            var result = true;
            AnalysisViewModel newSelectedAnalysis = null;
            if (!string.IsNullOrEmpty(analysisId))
            {
                var analysisFound =
                    m_channelLocator.TryGetAnalysisViewModel(new Guid(analysisId), true, out newSelectedAnalysis);
                if (analysisFound)
                {
                    m_dataStore.AnalysisId = analysisId;
                }
                else
                {
                    result = false;
                }
            }

            if (newSelectedAnalysis == null)
            {
                newSelectedAnalysis = m_channelLocator.GetAnalysisViewModel();
                // For example, if the default analysis yields none of the three supported outputs
                // but its parent yields TimeSeries, the parent is chosen. If no ancestor
                // qualifies, the root is kept anyway.
                while (!IsSupportedAnalysis(newSelectedAnalysis.CalculateOutputCapabilities()))
                {
                    if (newSelectedAnalysis.Parent == null)
                    {
                        break;
                    }

                    newSelectedAnalysis = newSelectedAnalysis.Parent;
                }

                // The id is stored in "D" format (hyphenated, without braces), which is the same
                // form GetSupportedAnalysisRecursive compares against.
                m_dataStore.AnalysisId = newSelectedAnalysis.AnalysisId!.Value.ToString("D",
                    CultureInfo.InvariantCulture);
            }

            m_analysis = newSelectedAnalysis;

            // The locator's description takes precedence, and the analysis's own name is only used
            // when the locator has none.
            if (!m_channelLocator.TryGetAnalysisDescription(m_analysis.AnalysisId!.Value, out var analysisName))
            {
                analysisName = newSelectedAnalysis.AnalysisName;
            }

            SelectedAnalysisName = analysisName;
            CalculationResult = GetCalculationResultForAnalysisId(m_analysis.AnalysisId!.Value);

            return result;
        }

        /// <summary>
        /// Returns null for Guid.Empty and for ids the locator cannot resolve; otherwise it returns
        /// the data model's stored result for that id.
        /// </summary>
        private FullReadOnlyCalculationResult GetCalculationResultForAnalysisId(Guid analysisId)
        {
            if (analysisId != Guid.Empty)
            {
                if (m_channelLocator.TryGetAnalysisViewModel(analysisId, true,
                        out var analysisViewModel))
                {
                    return m_dataModel.GetCalculationResult(analysisId);
                }
            }

            return null;
        }

        [ObservableProperty]
        public partial IEnumerable<SelectableAnalysisViewModel> AnalysisTree { get; private set; }

        [ObservableProperty]
        public partial bool IsSelectingAnalysis { get; set; }

        [ObservableProperty]
        public partial SelectableAnalysisViewModel SelectedAnalysis { get; set; }

        /// <summary>
        /// Choosing an entry closes the analysis picker. The heavier reaction to the new selection
        /// happens in OnPropertyChanged.
        /// </summary>
        partial void OnSelectedAnalysisChanged(SelectableAnalysisViewModel value)
        {
            IsSelectingAnalysis = false;
        }

        [ObservableProperty]
        public partial string SelectedAnalysisName { get; private set; }

        /// <summary>
        /// The single root node is wrapped in a one-element sequence, so the tree control receives
        /// a list with one top-level entry.
        /// </summary>
        private IEnumerable<SelectableAnalysisViewModel> GetAvailableAnalysis()
        {
            var analysisTree = new ObservableCollection<SelectableAnalysisViewModel>(m_dataModel.AnalysisTreeRoot
                .Yield()
                .Select(r => GetSupportedAnalysisRecursive(null, r)));

            return analysisTree;
        }

        /// <summary>
        /// Builds a selectable node for each analysis the locator knows (looked up with false as
        /// the second argument). An unknown node is dropped together with its whole subtree. The
        /// node whose id text matches the data store's AnalysisId exactly is marked selected and
        /// assigned to SelectedAnalysis, and that assignment triggers the selection handling in
        /// OnPropertyChanged.
        /// </summary>
        private SelectableAnalysisViewModel GetSupportedAnalysisRecursive(SelectableAnalysisViewModel parent,
            AnalysisTreeNode current)
        {
            var analysisId = current.AnalysisId;
            if (!m_channelLocator.TryGetAnalysisViewModel(analysisId, false, out _))
            {
                return null;
            }

            if (!m_channelLocator.TryGetAnalysisDescription(analysisId, out var displayName))
            {
                displayName = current.AnalysisInformation.DisplayName;
            }

            var analysisItem = new SelectableAnalysisViewModel(parent, displayName, current.AnalysisId);
            if (!string.IsNullOrEmpty(m_dataStore.AnalysisId))
            {
                analysisItem.IsSelected = m_dataStore.AnalysisId.Equals(analysisItem.AnalysisId.ToString("D",
                    CultureInfo.InvariantCulture), StringComparison.Ordinal);
                if (analysisItem.IsSelected)
                {
                    SelectedAnalysis = analysisItem;
                }
            }

            foreach (var analysisViewModel in current.Children)
            {
                var childItem = GetSupportedAnalysisRecursive(analysisItem, analysisViewModel);
                if (childItem != null)
                {
                    analysisItem.Children.Add(childItem);
                }
            }

            return analysisItem;
        }

        /// <summary>
        /// True if any of the three output flags is present. For example, TimeSeries combined with
        /// another flag passes, while a value with none of the three fails.
        /// </summary>
        private static bool IsSupportedAnalysis(AnalysisDataCapabilities capabilities)
        {
            return (capabilities & (AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries |
                                    AnalysisDataCapabilities.Matrix)) != 0;
        }

        public void AddNewBlankItem()
        {
            // Count is read before the add, so it equals the new row's final index.
            VisibleChannels.Add(new ChannelViewModel
            {
                DisplayIndex = VisibleChannels.Count,
            });
        }

        /// <summary>
        /// Inserting below a list header in grouped view places the blank row after the list's last
        /// visible row, so a list is never split. For example, with a header at 2 and expanded
        /// members at 3 and 4, LastIndexOf returns 4 and the blank row goes to 5. If the list is
        /// collapsed, only the header carries that ListId, so the row goes right after it.
        /// </summary>
        public void InsertNewBlankItem(ChannelViewModel target, bool insertAbove)
        {
            if (target == null)
            {
                return;
            }

            var index = target.IsList && !UseFlatListView && !insertAbove
                ? VisibleChannels.LastIndexOf(c => c.ListId == target.ListId)
                : VisibleChannels.IndexOf(target);
            index += insertAbove ? 0 : 1;

            // An index equal to Count means the target was the last row, so the blank row is
            // appended.
            if (index >= VisibleChannels.Count)
            {
                VisibleChannels.Add(new ChannelViewModel());
            }
            else
            {
                VisibleChannels.Insert(index, new ChannelViewModel());
            }

            // Positions after the insertion point have shifted, so every DisplayIndex is rewritten
            // from its collection position.
            SetDisplayIndexes();
        }

        public void SetDisplayIndexes()
        {
            foreach (var (c, i) in VisibleChannels.Select((c, i) => (c, i)))
            {
                c.DisplayIndex = i;
            }
        }

        public bool HasAnalysis => m_analysis != null;

        [ObservableProperty]
        public partial string Name { get; private set; }

        [ObservableProperty]
        public partial bool IsBusy { get; private set; }

        [ObservableProperty]
        public partial FullReadOnlyCalculationResult CalculationResult { get; private set; }

        /// <summary>
        /// Runs once per subscription made in Initialize. It reloads the result for the selected
        /// analysis and rebuilds the rows from it. Failures go to the error sink instead of
        /// propagating out of the event, and the finally block always releases IsBusy.
        /// </summary>
        private void CalculationsCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                m_dataModel.CalculationsCompleted -= CalculationsCompleted;
                CalculationResult = GetCalculationResultForAnalysisId(m_analysis.AnalysisId!.Value);
                m_isCalculated = true;
                var anyDiscontinuedChannelsRemoved = SelectChannelsFromCalculationResult();
                // On the first completion the warning is just cleared. On later ones, an
                // unresolved analysis shows one message, while removed series in a linked document
                // raise the warning and show another.
                if (m_hasInitializedOnce)
                {
                    if (WarnForDocumentChanges)
                    {
                        ErrorText =
                            "The defined analysis was not found in the source document, please consult this document to see what has changed.";
                    }
                    else if (anyDiscontinuedChannelsRemoved && IsLinked)
                    {
                        WarnForDocumentChanges = true;
                        ErrorText =
                            "Some series has been removed from the source document, please consult this document to see what has changed.";
                    }
                }
                else
                {
                    WarnForDocumentChanges = false;
                }

                // Both flags come from the data model rather than from CalculationResult.
                UsesDiscontinuedSeries = m_dataModel.UnsuppressedDiscontinuedSeries.Any();
                UsesAlternativeSeries = m_dataModel.UnsuppressedAlternativeSeries.Any();
                m_hasInitializedOnce = true;
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Backed by the data store, so the choice persists with the document. Raising the change
        /// makes OnPropertyChanged rebuild the rows before IsMatrix is updated. This is harmless,
        /// because the rebuild checks the data store value rather than IsMatrix.
        /// </summary>
        public AnalysisDataCapabilities SelectedSeriesType
        {
            get => m_dataStore.OutputSeriesType;
            set
            {
                if (value != m_dataStore.OutputSeriesType)
                {
                    m_dataStore.OutputSeriesType = value;
                    OnPropertyChanged(nameof(SelectedSeriesType));
                    IsMatrix = m_dataStore.OutputSeriesType == AnalysisDataCapabilities.Matrix;
                }
            }
        }

        /// <summary>
        /// Set on every non-matrix rebuild: Ordinal for category series, Date otherwise. The matrix
        /// path leaves it unchanged.
        /// </summary>
        [ObservableProperty]
        public partial PointInTimeCalendarType PointInTimeCalendarType { get; private set; }

        /// <summary>
        /// Rebuilds all rows from CalculationResult. It returns true when some stored non-blank
        /// setting id matches neither a result channel nor a list, so that a saved series has
        /// disappeared. Stored settings keep their saved order and values, and result channels
        /// without a setting are appended with defaults. Matrix output takes a separate path and
        /// always returns false.
        /// </summary>
        private bool SelectChannelsFromCalculationResult()
        {
            bool anyDiscontinuedChannelsRemoved = false;
            if (CalculationResult == null || !m_isCalculated)
            {
                return anyDiscontinuedChannelsRemoved;
            }

            // Computed from the result before any collection is cleared, and published as
            // CommonTitle only at the end.
            string recommendedCommonTitle = GetAnalysisRecommendedCommonTitle(CalculationResult);

            m_calculationResultChannels.Clear();
            VisibleChannels.Clear();

            if (m_dataStore.OutputSeriesType == AnalysisDataCapabilities.Matrix)
            {
                CreateMatrixView(m_dataStore.ChannelSettings);
                return anyDiscontinuedChannelsRemoved;
            }

            bool isOrdinal = SelectedSeriesType == AnalysisDataCapabilities.OrdinalSeries;
            // Categories use the ordinal calendar, and every other type uses the date calendar.
            if (isOrdinal)
            {
                PointInTimeCalendarType = PointInTimeCalendarType.Ordinal;
            }
            else
            {
                PointInTimeCalendarType = PointInTimeCalendarType.Date;
            }

            // Keyed by channel id for lookups by setting. Duplicate ids would make ToDictionary
            // throw ArgumentException.
            var channelResults = (isOrdinal ? CalculationResult.OrdinalSeries : CalculationResult.TimeSeries)
                .ChannelCalculationResults
                .ToDictionary(a => a.Id);

            var lists = CalculationResult.Lists;
            // A list is kept only if its first channel id belongs to the chosen series type, so
            // lists from the other series type, and lists with no channels, get no header row.
            var listsToDisplay = lists.ListChannelCalculationResults
                .Where(l =>
                {
                    string firstId = l.ChannelIds.FirstOrDefault();
                    return firstId != null && channelResults.ContainsKey(firstId);
                })
                .ToDictionary(l => l.Id);
            // Measured before the loop below removes matched entries.
            HasResults = channelResults.Any();
            DocumentHasLists = listsToDisplay.Count != 0;

            // Suppressed alternative series are always empty here, matching NoAlternativeSeries.
            this.SuppressedDiscontinuedSeries = CalculationResult.SuppressedDiscontinuedSeries;
            this.SuppressedAlternativeSeries = Array.Empty<string>();

            SeriesListInternalData seriesListInternalData = null;
            if (CalculationResult.InternalSettings is SeriesListInternalData settings)
            {
                seriesListInternalData = settings;
            }
            
            foreach (var (setting, i) in m_dataStore.ChannelSettings.Select((s, i) => (s, i)))
            {
                // A blank setting reproduces a blank row at the same position.
                if (setting.IsBlank)
                {
                    AddChannel(new ChannelViewModel());
                    continue;
                }

                if (channelResults.TryGetValue(setting.Id, out var channel))
                {
                    IReadOnlyCollection<EntityReference> entityReferences = null;

                    // If there is no series-list data or no entry for the id, entityReferences
                    // stays null.
                    seriesListInternalData?.ChannelIdToEntityReferences.TryGetValue(channel.Id, out entityReferences);
                    AddChannel(CreateChannelViewModel(channel, setting, entityReferences));
                    // Removing the matched channel leaves only unmatched channels for the
                    // appending loop below.
                    channelResults.Remove(setting.Id);
                }
                else
                {
                    // Settings also store list header ids, because StoreChannelSettings writes
                    // header rows too, so an id that names a list does not count as a removed
                    // series.
                    if (lists.ListFromListId(setting.Id) == null)
                    {
                        anyDiscontinuedChannelsRemoved = true;
                    }
                }
            }

            //New series are added to the end. We cannot auto detect if new series  
            //stems from new channels or list channels since they are added to the same list.
            foreach (var channel in channelResults.Values)
            {
                IReadOnlyCollection<EntityReference> entityReferences = null;
                seriesListInternalData?.ChannelIdToEntityReferences.TryGetValue(channel.Id, out entityReferences);
                // With no setting, CreateChannelViewModel defaults the row to included with a
                // scale factor of 0.
                AddChannel(CreateChannelViewModel(channel, entityReferences: entityReferences));
            }

            // Setting values override the defaults (included, scale 0). Only IsIncluded and
            // ScaleFactor are observed, through the WPF weak-event manager, so both edits reach
            // ChannelViewChanged.
            ChannelViewModel CreateChannelViewModel(ReadOnlyChannelCalculationResult channel,
                ChannelSetting setting = null,
                IReadOnlyCollection<EntityReference> entityReferences = null)
            {
                var vm = new ChannelViewModel(channel, GetList(channel.ListId), UseFlatListView, entityReferences)
                {
                    IsIncluded = setting?.IsIncluded ?? true,
                    ScaleFactor = setting?.ScaleFactor ?? 0,
                };
                PropertyChangedEventManager.AddHandler(vm, ChannelViewChanged, nameof(vm.IsIncluded));
                PropertyChangedEventManager.AddHandler(vm, ChannelViewChanged, nameof(vm.ScaleFactor));
                return vm;
            }

            // In grouped view, the first member of a displayable list is preceded by a header row.
            // The header takes its values from the setting stored under the list id, defaulting to
            // included and scale 0. Removing the list from listsToDisplay ensures only one header
            // is created. The members themselves stay out of VisibleChannels until the header is
            // expanded, but every row goes into m_calculationResultChannels.
            void AddChannel(ChannelViewModel channel)
            {
                if (channel.ListId != null && UseFlatListView == false &&
                    listsToDisplay.TryGetValue(channel.ListId, out var list))
                {
                    var listSetting = m_dataStore.ChannelSettings.FirstOrDefault(a => a.Id == list.Id);
                    var newListVm = new ChannelViewModel(list)
                    {
                        IsIncluded = listSetting?.IsIncluded ?? true,
                        ScaleFactor = listSetting?.ScaleFactor ?? 0,
                    };

                    PropertyChangedEventManager.AddHandler(newListVm, ChannelViewChanged, nameof(newListVm.IsIncluded));
                    PropertyChangedEventManager.AddHandler(newListVm, ChannelViewChanged, nameof(newListVm.ScaleFactor));
                    // Only header rows react to IsExpanded, which inserts or removes their members
                    // in VisibleChannels.
                    PropertyChangedEventManager.AddHandler(newListVm, ListExpandedStateChanged,
                        nameof(newListVm.IsExpanded));
                    VisibleChannels.Add(newListVm);
                    listsToDisplay.Remove(channel.ListId);
                }

                if (channel.ListId == null || UseFlatListView)
                {
                    VisibleChannels.Add(channel);
                }

                m_calculationResultChannels.Add(channel);
            }

            // Returns null for a null or empty id; otherwise it returns the result's list with
            // that id, if any.
            ReadOnlyListChannelCalculationResult GetList(string listId)
            {
                return string.IsNullOrEmpty(listId) ? null : CalculationResult?.Lists?.ListFromListId(listId);
            }

            // Runs after all headers and members exist, because mixed-scale detection compares
            // each header with its members.
            EvaluateInitialListPropertyState();
            SetDisplayIndexes();

            // Skipped when no prior channel state was given, in which case NonBlankNewChannels
            // keeps its previous contents. In grouped view only visible rows are compared, so
            // members of collapsed lists are not reported.
            if (m_currentChannelState != null && m_currentChannelState.Any())
            {
                NonBlankNewChannels.Clear();
                foreach (var channel in VisibleChannels)
                {
                    if (!channel.IsBlank && !m_currentChannelState.Any(a => channel.Id == a.Id))
                    {
                        NonBlankNewChannels.Add(channel);
                    }
                }
            }

            CommonTitle = recommendedCommonTitle;

            return anyDiscontinuedChannelsRemoved;
        }

        /// <summary>
        /// Applies the user's choices for one replacement kind to the root analysis properties,
        /// then writes them back only if something changed. "Hide all warnings" adds suppression
        /// entries, replacements are rewritten through the model's reference resolver, and
        /// additions become new channels. Because of ConfigureAwait(false), the code after the
        /// await may run on a thread-pool thread.
        /// </summary>
        async Task IDiscontinuedSeriesReplacer.Replace(DiscontinuedEntitiesResult result)
        {
            var rootNode = m_dataModel.GetAnalysisTreeRootOrThrow();
            var analysisProperties = m_dataModel.GetAnalysisProperties(rootNode.AnalysisId);
            var anyChanges = false;
            if (result.HideAllWarnings)
            {
                var properties = new SeriesListProperties();
                analysisProperties.LoadRecord(properties, m_converter);
                if (result.Kind == ReplacementKind.DiscontinuedSeries)
                {
                    foreach (var discontinuedChannel in CalculationResult.DiscontinuedSeries)
                    {
                        // The first tuple element, the series name, is stored as the suppressed
                        // entry's Name under a fresh channel id.
                        var mri = discontinuedChannel.Item1;
                        var channels = properties.SuppressedDiscontinuedSeriesProperties.Channels;
                        var suppressedDiscontinuedChannel = new SeriesListSuppressedDiscontinuedSeriesChannelProperties
                        {
                            ChannelId = Manuscript.CreateChannelId(),
                            Name = mri,
                        };
                        channels.Add(suppressedDiscontinuedChannel);
                    }
                }
                else
                {
                    // Ensures the suppression container exists. NoAlternativeSeries is empty, so
                    // the loop adds nothing and only the container is stored.
                    properties.SuppressedAlternativeSeriesProperties ??= new();
                    foreach (var alternativeChannel in NoAlternativeSeries)
                    {
                        var mri = alternativeChannel.Name;
                        var channels = properties.SuppressedAlternativeSeriesProperties.Items;
                        var alternativeChannelProperties = new SeriesListSuppressedDiscontinuedSeriesChannelProperties
                        {
                            ChannelId = Manuscript.CreateChannelId(),
                            Name = mri
                        };
                        channels.Add(alternativeChannelProperties);
                    }
                }

                // The edited series-list properties are written back into the analysis properties
                // before any series replacement runs on them.
                analysisProperties.StoreNestedRecord(properties, m_converter, null);
                anyChanges = true;
            }

            // Keys are wrapped as ItemIdentifier values for the resolver.
            var replacements = result.Replacements.ToDictionary(t => new ItemIdentifier(t.Key), t => t.Value);

            var anyReplacements = replacements.Count > 0;
            if (anyReplacements)
            {
                // The resolver's result replaces the count-based value, so a non-empty map that
                // changes nothing does not by itself trigger an update.
                anyReplacements = await m_dataModel.ResolveRelativeReferences.ReplaceSeries(analysisProperties,
                        replacements,
                        null, true, true, null,
                        CancellationToken.None)
                    .ConfigureAwait(false);
            }

            if (anyReplacements)
            {
                anyChanges = true;
            }

            if (result.Additions.Count > 0)
            {
                AddReplacementSeries(analysisProperties, result.Additions);
                anyChanges = true;
            }

            if (anyChanges)
            {
                m_dataModel.UpdateManuscriptProperties(analysisProperties);
            }

            // The flag for the handled kind is cleared even when nothing changed; the next
            // calculation recomputes it.
            if (result.Kind == ReplacementKind.DiscontinuedSeries)
            {
                UsesDiscontinuedSeries = false;
            }
            else
            {
                UsesAlternativeSeries = false;
            }
        }

        /// <summary>
        /// Returns null until an analysis is selected and a result exists. It climbs from the
        /// selected node to the nearest ancestor named exactly "Series list" and uses that
        /// analysis's result when available, otherwise the current result. Entries whose second
        /// element is a macro are dropped, and duplicates are removed. The alternative kind always
        /// yields an empty series list.
        /// </summary>
        DiscontinuedInformation IDiscontinuedSeriesReplacer.GetDiscontinuedInformation(ReplacementKind kind)
        {
            if (SelectedAnalysis == null || CalculationResult == null)
            {
                return null;
            }

            var seriesList = SelectedAnalysis;
            while (seriesList != null && seriesList.Name != "Series list")
            {
                seriesList = seriesList.Parent;
            }

            var calculationResult = seriesList == null ? null : GetCalculationResultForAnalysisId(seriesList.AnalysisId);
            calculationResult ??= CalculationResult;
            var discontinuedSeries = (kind == ReplacementKind.DiscontinuedSeries
                    ? calculationResult.DiscontinuedSeries
                    : NoAlternativeSeries)
                .Where(x => !Identifier.IsMacro(x.Item2))
                .Distinct()
                .ToList();

            // Missing suppression lists become empty arrays, so the returned information never
            // carries null.
            var suppressed = (kind == ReplacementKind.DiscontinuedSeries
                    ? SuppressedDiscontinuedSeries
                    : SuppressedAlternativeSeries) ??
                             Array.Empty<string>();
            var discontinuedInformation = new DiscontinuedInformation(discontinuedSeries, suppressed);
            return discontinuedInformation;
        }

        /// <summary>
        /// Adds one new channel per referencing series. For example, a key A with values [B, C]
        /// adds two channels, one whose expression refers to B and one to C, and each is followed
        /// by a trailing "// Replaces A" note.
        /// </summary>
        private static void AddReplacementSeries(AnalysisProperties analysisProperties,
            IReadOnlyDictionary<string, IReadOnlyCollection<string>> additions)
        {
            foreach (var kvp in additions)
            {
                var replacedMri = kvp.Key;
                foreach (var referencingMri in kvp.Value)
                {
                    var seriesProperties = new AnalysisChannelProperties(Manuscript.CreateChannelId());
                    seriesProperties.StoreProperty("SeriesExpression",
                        Identifier.CreateSeriesExpression(referencingMri, null) + "  // Replaces " +
                        replacedMri);

                    analysisProperties.StoreChannelProperties(seriesProperties);
                }
            }
        }

        [ObservableProperty]
        public partial string CommonTitle { get; private set; }

        /// <summary>
        /// The series-list common title wins when it is non-empty. Otherwise the formula's common
        /// description is used, and with neither the result is null.
        /// </summary>
        private static string GetAnalysisRecommendedCommonTitle(ReadOnlyCalculationResult calculationResult)
        {
            var listInsights = calculationResult.InternalSettings as SeriesListInternalData;
            if (!string.IsNullOrEmpty(listInsights?.CommonTitle))
            {
                return listInsights.CommonTitle;
            }

            var formulaInsights = calculationResult.InternalSettings as FormulaInternalData;
            return formulaInsights?.CommonDescription;
        }

        /// <summary>
        /// A header is marked mixed when any member's scale differs from its own. For example, a
        /// header at 0 with members at 0 and 3 is mixed.
        /// </summary>
        private void EvaluateInitialListPropertyState()
        {
            foreach (var list in VisibleChannels.Where(a => a.IsList))
            {
                list.HasMixedScales = ListItems(list.ListId).Any(a => a.ScaleFactor != list.ScaleFactor);
            }
        }

        [ObservableProperty]
        public partial bool IsLinked { get; set; }

        /// <summary>
        /// Persisted in the data store. Flat view shows every channel without header rows; grouped
        /// view shows headers. Changing it rebuilds the rows, and the rebuild's removed-series
        /// result is ignored here.
        /// </summary>
        public bool UseFlatListView
        {
            get => m_dataStore.UseFlatListView;
            set
            {
                if (value != m_dataStore.UseFlatListView)
                {
                    m_dataStore.UseFlatListView = value;
                    OnPropertyChanged(nameof(UseFlatListView));
                    SelectChannelsFromCalculationResult();
                }
            }
        }

        [ObservableProperty]
        public partial bool DocumentHasLists { get; private set; }

        /// <summary>
        /// Refreshed only by non-matrix rebuilds.
        /// </summary>
        public IReadOnlyCollection<string> SuppressedDiscontinuedSeries { get; private set; }
        public IReadOnlyCollection<string> SuppressedAlternativeSeries { get; private set; }

        /// <summary>
        /// Shows matrix columns and rows as channels with ids of the form "c" or "r" followed by an
        /// index. Settings whose count differs from columns plus rows are first adjusted. Missing,
        /// empty or non-matrix settings are replaced by defaults. For 2 columns and 3 rows the
        /// defaults are c0, c1, r0, r1, r2, all included with scale 0. Invalid ids, out-of-range
        /// indexes and, for a cross matrix, all rows are skipped.
        /// </summary>
        private void CreateMatrixView(ICollection<ChannelSetting> settings)
        {
            DocumentHasLists = false;
            var matrixResult = CalculationResult.MatrixResult;
            if (matrixResult?.Matrix == null)
            {
                return;
            }

            if (matrixResult.Matrix.ColumnCount == 0 && matrixResult.Matrix.RowCount == 0)
            {
                return;
            }

            // For example, 5 stored settings against 2 columns plus 2 rows triggers the
            // adjustment.
            if (settings.Count != matrixResult.Matrix.ColumnCount + matrixResult.Matrix.RowCount)
            {
                settings = AdjustSettingsToFitMatrix(matrixResult, settings);
            }

            ChannelSetting[] adjustedSettings;
            if (settings == null || settings.Count == 0 || IsNonMatrixSettings(settings))
            {
                var newSettings = new List<ChannelSetting>();
                for (var index = 0; index < matrixResult.ColumnLabels.Count; index++)
                {
                    newSettings.Add(new ChannelSetting("c" + index, true, 0, false));
                }

                for (var index = 0; index < matrixResult.RowLabels.Count; index++)
                {
                    newSettings.Add(new ChannelSetting("r" + index, true, 0, false));
                }

                adjustedSettings = newSettings.ToArray();
            }
            else
            {
                adjustedSettings = settings.ToArray();
            }

            m_isCrossMatrix = matrixResult.IsCross;
            for (var index = 0; index < adjustedSettings.Length; index++)
            {
                var setting = adjustedSettings[index];
                var id = setting.Id;
                // Everything after the prefix character must parse as an integer; "c12", for
                // example, gives 12.
                if (!int.TryParse(id.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture,
                        out var matrixIndex))
                {
                    m_logger.LogError(
                        "Malformed channel setting found, matrix channels start with r och c followed by the matrix index.");
                    continue;
                }

                // Any prefix other than 'r' is treated as a column.
                var isRow = id[0] == 'r';
                if (m_isCrossMatrix && isRow /* only column series are visible for cross matrix */)
                {
                    continue;
                }

                if (matrixIndex >= (isRow ? matrixResult.RowLabels.Count : matrixResult.ColumnLabels.Count))
                {
                    continue;
                }

                var name = isRow ? matrixResult.RowLabels[matrixIndex] : matrixResult.ColumnLabels[matrixIndex];
                // DisplayIndex is the position in the settings array, so it skips the numbers of
                // entries that were not shown.
                var keyValuePair = new ChannelViewModel(id, name, setting.ScaleFactor)
                {
                    IsIncluded = setting.IsIncluded,
                    DisplayIndex = index,
                };

                PropertyChangedEventManager.AddHandler(keyValuePair, ChannelViewChanged, nameof(keyValuePair.IsIncluded));
                PropertyChangedEventManager.AddHandler(keyValuePair, ChannelViewChanged, nameof(keyValuePair.ScaleFactor));
                VisibleChannels.Add(keyValuePair);
            }

            HasResults = VisibleChannels.Any();
        }

        /// <summary>
        /// Without prior channel state the settings are returned unchanged. When the prior state
        /// has more entries than there are column labels, each state whose description is no longer
        /// a column label has both its column and its row setting, with the same index, removed.
        /// The remaining ids are then renumbered per prefix in their current order. This edits the
        /// passed collection and its ChannelSetting objects in place, and in CreateMatrixView that
        /// collection is the data store's own settings list.
        /// </summary>
        private ICollection<ChannelSetting> AdjustSettingsToFitMatrix(MatrixResult matrixResult,
            ICollection<ChannelSetting> settings)
        {
            if (m_currentChannelState == null)
            {
                return settings;
            }

            if (m_currentChannelState.Count > matrixResult.ColumnLabels.Count)
            {
                foreach (var state in m_currentChannelState)
                {
                    if (matrixResult.ColumnLabels.Any(a => a == state.Description))
                    {
                        continue;
                    }

                    var matrixIndex = state.Id.Substring(1);
                    var column = settings.FirstOrDefault(a => a.Id == "c" + matrixIndex);
                    settings.Remove(column);
                    var row = settings.FirstOrDefault(a => a.Id == "r" + matrixIndex);
                    settings.Remove(row);
                }
            }

            // Columns and rows are numbered apart, each from 0.
            var matrixColumnIndex = 0;
            var matrixRowIndex = 0;
            foreach (var channelSetting in settings)
            {
                var prefix = channelSetting.Id[0];
                var isRow = prefix == 'r';
                channelSetting.Id = prefix + (isRow ? matrixRowIndex++ : matrixColumnIndex++).ToString();
            }

            return settings;
        }

        /// <summary>
        /// True when any id's text after the first character is not an integer, as with a
        /// non-matrix channel id, so CreateMatrixView falls back to default matrix settings.
        /// </summary>
        private static bool IsNonMatrixSettings(ICollection<ChannelSetting> settings)
        {
            return settings.Any(s => !int.TryParse(s.Id.Substring(1), NumberStyles.Integer,
                CultureInfo.InvariantCulture, out _));
        }

        [ObservableProperty]
        public partial bool HasSeriesTypeOptions { get; private set; }

        /// <summary>
        /// The order here also sets the order of the choices shown to the user.
        /// </summary>
        private static readonly IEnumerable<SeriesTypeViewModel> SupportedOutputTypes =
            new List<SeriesTypeViewModel>
            {
                new(AnalysisDataCapabilities.TimeSeries, "Time series"),
                new(AnalysisDataCapabilities.OrdinalSeries, "Category series"),
                new(AnalysisDataCapabilities.Matrix, "Matrix")
            };

        [ObservableProperty]
        public partial IEnumerable<SeriesTypeViewModel> AvailableSeriesTypes { get; private set; } =
            Enumerable.Empty<SeriesTypeViewModel>();

        /// <summary>
        /// Offers only the output types the current analysis can produce. HasSeriesTypeOptions is
        /// true only when there is an actual choice, meaning more than one type.
        /// </summary>
        private void UpdateAvailableSeriesTypes()
        {
            var capabilities = m_analysis.CalculateOutputCapabilities();

            var options = new List<SeriesTypeViewModel>();
            foreach (var seriesType in SupportedOutputTypes)
            {
                if ((capabilities & seriesType.Value) == 0)
                {
                    continue;
                }

                options.Add(seriesType);
            }

            AvailableSeriesTypes = options;
            HasSeriesTypeOptions = options.Count > 1;
        }

        /// <summary>
        /// The base notification is raised first. A new SelectedAnalysis re-selects by id text
        /// (null when nothing is selected, which falls back to the default analysis) and then
        /// coerces the series type. If the type is unchanged, the rows are rebuilt directly.
        /// Otherwise, assigning SelectedSeriesType raises its own change, which rebuilds through
        /// the second branch, so each path rebuilds once.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == nameof(SelectedAnalysis))
            {
                SelectAnalysis(SelectedAnalysis?.AnalysisId.ToString("D", CultureInfo.InvariantCulture));
                UpdateAvailableSeriesTypes();
                //Selecting analysisId should also change output type to a supported output type
                var preferred = GetPreferredAnalysisOutputType(SelectedSeriesType);
                if (preferred == SelectedSeriesType)
                {
                    SelectChannelsFromCalculationResult();
                }
                else
                {
                    SelectedSeriesType = preferred;
                }
            }
            else if (args.PropertyName == nameof(SelectedSeriesType))
            {
                SelectChannelsFromCalculationResult();
            }
        }

        /// <summary>
        /// Keeps the current type when the analysis supports it. Otherwise it takes the first
        /// supported type in the order time series, ordinal, matrix, and falls back to the current
        /// type if none is supported. For example, Matrix with capabilities
        /// TimeSeries|OrdinalSeries gives TimeSeries.
        /// </summary>
        private AnalysisDataCapabilities GetPreferredAnalysisOutputType(AnalysisDataCapabilities actual)
        {
            var capabilities = m_analysis.CalculateOutputCapabilities();
            if ((capabilities & actual) != 0)
            {
                return actual;
            }

            if ((capabilities & AnalysisDataCapabilities.TimeSeries) != 0)
            {
                return AnalysisDataCapabilities.TimeSeries;
            }

            if ((capabilities & AnalysisDataCapabilities.OrdinalSeries) != 0)
            {
                return AnalysisDataCapabilities.OrdinalSeries;
            }

            if ((capabilities & AnalysisDataCapabilities.Matrix) != 0)
            {
                return AnalysisDataCapabilities.Matrix;
            }

            return actual;
        }

        /// <summary>
        /// After an expanded list header is dropped in a new position, it is collapsed and
        /// re-expanded. Its members are removed and then inserted again directly after the header's
        /// new position.
        /// </summary>
        public void OnDropped(ChannelViewModel source)
        {
            if (UseFlatListView || !source.IsExpanded)
            {
                return;
            }

            source.IsExpanded = false;
            source.IsExpanded = true;
        }

        /// <summary>
        /// Searches only visible rows, so members of collapsed lists are not found.
        /// </summary>
        public ChannelViewModel GetItemById(string id)
        {
            return VisibleChannels.FirstOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// Detaches ChannelViewChanged from every row AllChannels yields, including members of
        /// collapsed lists.
        /// </summary>
        public void CleanUp()
        {
            foreach (var channelViewModel in AllChannels)
            {
                PropertyChangedEventManager.RemoveHandler(channelViewModel, ChannelViewChanged, string.Empty);
            }
        }

        /// <summary>
        /// On expand, the members are inserted in order right after the header, which is the first
        /// row carrying that ListId. For example, a header at 3 with members m1 and m2 gives m1 at
        /// 4 and m2 at 5. On collapse, each member is removed from VisibleChannels.
        /// </summary>
        private void ListExpandedStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not ChannelViewModel channel)
            {
                return;
            }

            if (channel.IsExpanded)
            {
                var index = VisibleChannels.IndexOf(c => c.ListId == channel.ListId);
                foreach (var listItem in ListItems(channel.ListId))
                {
                    if (index == VisibleChannels.Count)
                    {
                        VisibleChannels.Add(listItem);
                    }
                    else
                    {
                        VisibleChannels.Insert(++index, listItem);
                    }
                }
            }
            else
            {
                foreach (var listItem in ListItems(channel.ListId))
                {
                    VisibleChannels.Remove(listItem);
                }
            }
        }

        /// <summary>
        /// Lazily filters the full row set by ListId. A null id matches every row without a list.
        /// </summary>
        public IEnumerable<ChannelViewModel> ListItems(string id)
        {
            return m_calculationResultChannels.Where(c => c.ListId == id);
        }

        /// <summary>
        /// Reacts to IsIncluded and ScaleFactor edits. A header pushes its new value to all its
        /// members, and a scale push also clears the mixed mark. A member edit recomputes its
        /// header's mixed-scale mark. Every accepted edit then persists all settings.
        /// </summary>
        private void ChannelViewChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_isDoingInternalUpdates.IsClaimed)
            {
                return;
            }

            if (sender is not ChannelViewModel channelViewModel)
            {
                return;
            }

            // The claim is released when the method returns. The member setter calls above
            // re-enter this method and return early, so settings are stored once per user edit.
            using var _ = m_isDoingInternalUpdates.Claim();
            var channelVisibleInList = ListItems(channelViewModel.ListId);
            if (channelViewModel.IsList)
            {
                if (e.PropertyName == nameof(channelViewModel.IsIncluded))
                {
                    foreach (var channelInList in channelVisibleInList)
                    {
                        channelInList.IsIncluded = channelViewModel.IsIncluded;
                    }
                }
                else if (e.PropertyName == nameof(channelViewModel.ScaleFactor))
                {
                    foreach (var channel in channelVisibleInList)
                    {
                        channel.ScaleFactor = channelViewModel.ScaleFactor;
                    }

                    channelViewModel.HasMixedScales = false;
                }
            }
            else if (channelViewModel.ListId != null)
            {
                var list = VisibleChannels.First(c => c.IsList && c.ListId == channelViewModel.ListId);
                list.HasMixedScales = !channelVisibleInList.All(c => c.ScaleFactor == list.ScaleFactor);
            }

            StoreChannelSettings();
        }

        /// <summary>
        /// The rows in the order they are persisted. In flat view these are the visible rows. In
        /// grouped view a collapsed header is followed by its hidden members, while an expanded
        /// header stands alone because its members already follow it in VisibleChannels.
        /// </summary>
        private IEnumerable<ChannelViewModel> AllChannels
        {
            get
            {
                return UseFlatListView
                    ? VisibleChannels
                    : VisibleChannels.SelectMany(c => c.IsList && !c.IsExpanded
                        ? ListItems(c.ListId).Prepend(c)
                        : c.Yield());
            }
        }

        /// <summary>
        /// Saves the model XML and replaces the data store's channel settings with one entry per
        /// row from AllChannels, including header and blank rows. For a cross matrix, the non-blank
        /// column rows are followed by a row copy of each, so c0, c1 is saved as c0, c1, r0, r1
        /// with matching inclusion and scale.
        /// </summary>
        public void StoreChannelSettings()
        {
            var listChannels = AllChannels;
            if (IsMatrix && m_isCrossMatrix)
            {
                var values = listChannels.Where(a => !a.IsBlank).ToArray();
                var temp = new List<ChannelViewModel>();
                foreach (var channelViewModel in values)
                {
                    temp.Add(channelViewModel);
                }

                for (var index = 0; index < values.Length; index++)
                {
                    var channel = values[index];
                    var id = channel.Id.Substring(1);
                    var crossMatrixChannel = new ChannelViewModel("r" + id, channel.Description, channel.ScaleFactor)
                    {
                        DisplayIndex = channel.DisplayIndex,
                        IsIncluded = channel.IsIncluded,
                    };
                    temp.Add(crossMatrixChannel);
                }

                listChannels = temp;
            }

            m_dataStore.DocumentXml = m_dataModel.SaveToXmlDocument(true);
            m_dataStore.ChannelSettings.Clear();
            m_dataStore.ChannelSettings.AddRange(
                listChannels.Select(c => new ChannelSetting(c.Id, c.IsIncluded, c.ScaleFactor, c.IsBlank)));
        }
    }
}
