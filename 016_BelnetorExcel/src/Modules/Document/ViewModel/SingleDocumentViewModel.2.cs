using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Belnetor.Analyses.SeriesList;
using Belnetor.Excel.Modules.SheetOperations.ViewModel;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Formula;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Numerical;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.ObjectModel;
using System.Globalization;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Utilities;

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    public sealed class SingleDocumentViewModel : ViewModelBase
    {
        private readonly IManuscriptDataChannelLocator m_channelLocator;
        private readonly ILogger m_logger;
        private readonly IErrorSink m_errorSink;

        private readonly ObservableCollection<ChannelViewModel> m_calculationResultChannels =
            new ObservableCollection<ChannelViewModel>();

        private AnalysisViewModel m_analysis;
        private bool m_hasResults = true;

        private static readonly IEnumerable<SeriesTypeViewModel> SupportedOutputTypes = new[]
        {
            new SeriesTypeViewModel(
                AnalysisDataCapabilities.TimeSeries,
                "Time series"),
            new SeriesTypeViewModel(
                AnalysisDataCapabilities.CategorySeries,
                "Category series"),
            new SeriesTypeViewModel(
                AnalysisDataCapabilities.Matrix,
                "Matrix"),
        };

        private FullReadOnlyCalculationResult m_calculationResult;
        private ManuscriptDataModel m_dataModel;
        private bool m_isBusy;
        private bool m_isCalculated;
        private IDocumentDataStoreDefinition m_dataStore;
        private string m_name;
        private IEnumerable<SelectableAnalysisViewModel> m_analysisTree;
        private SelectableAnalysisViewModel m_selectedAnalysis;
        private string m_selectedAnalysisName;
        private IReadOnlyCollection<ChannelViewModel> m_currentChannelState;
        private bool m_isSelectingAnalysis;
        private bool m_hasSeriesTypeOptions;
        private bool m_isCrossMatrix;
        private bool m_isMatrix;
        private bool m_documentHasLists;
        private PointInTimeCalendarType m_pointInTimeCalendarType;
        private string m_commonTitle;
        private bool m_isLinked;
        private bool m_warnForMissingAnalysis;
        private string m_errorText;
        private bool m_hasInitializedOnce;
        private IEnumerable<SeriesTypeViewModel> m_availableSeriesTypes = Enumerable.Empty<SeriesTypeViewModel>();

        public ObservableCollection<ChannelViewModel> VisibleChannels { get; } = new();
        public MultipleChangeObservableCollection<ChannelViewModel> NonBlankNewChannels { get; } = new();

        public SingleDocumentViewModel(
            ILogger logger,
            IManuscriptDataChannelLocator channelLocator,
            IErrorSink errorSink)
        {
            m_channelLocator = channelLocator;
            m_logger = logger;
            m_errorSink = errorSink;
            FillDownHandler = new SimpleFillDownHandler<ChannelViewModel>(VisibleChannels);
        }

        [MaybeNull]
        public Mri SourceDocumentMri { get; private set; }

        public SimpleFillDownHandler<ChannelViewModel> FillDownHandler { get; }

        public void Initialize(
            IDocumentDataStoreDefinition dataStore,
            ManuscriptDataModel dataModel,
            [MaybeNull] Mri sourceDocumentMri,
            [MaybeNull] IReadOnlyCollection<ChannelViewModel> currentChannelState)
        {
            m_dataStore = dataStore ?? throw new ArgumentNullException(nameof(dataStore));
            m_dataModel = dataModel ?? throw new ArgumentNullException(nameof(dataModel));
            WarnForDocumentChanges = false;
            m_logger.LogDebug($"Loading document {dataStore.DocumentName}");

            SourceDocumentMri = sourceDocumentMri;
            Name = dataStore.DocumentName;
            IsLinked = dataStore.IsLinked;
            IsMatrix = dataStore.OutputSeriesType == AnalysisDataCapabilities.Matrix;

            m_currentChannelState = currentChannelState;
            m_channelLocator.SetDataModel(m_dataModel);
            var foundExactAnalysis = SelectAnalysis(m_dataStore.AnalysisId);

            IsBusy = true;
            if (m_analysis is not null)
            {
                m_dataModel.CalculationsCompleted += CalculationsCompleted;
                  m_dataModel.CalculateAsync().IgnoreExceptions(m_logger);
            }

            AnalysisTree = GetAvailableAnalysis();
            WarnForDocumentChanges = !foundExactAnalysis && IsLinked;
        }

        public bool WarnForDocumentChanges
        {
            get
            {
                return m_warnForMissingAnalysis;
            }
            private set
            {
                UpdateProperty(ref m_warnForMissingAnalysis, value);
            }
        }

        public string ErrorText
        {
            get
            {
                return m_errorText;
            }
            private set
            {
                UpdateProperty(ref m_errorText, value);
            }
        }

        public bool IsMatrix
        {
            get
            {
                return m_isMatrix;
            }
            private set
            {
                UpdateProperty(ref m_isMatrix, value);
            }
        }

        public bool HasResults
        {
            get
            {
                return m_hasResults;
            }
            private set
            {
                UpdateProperty(ref m_hasResults, value);
            }
        }

        private bool SelectAnalysis(string? analysisId)
        {
            var foundExactAnalysis = true;
            AnalysisViewModel? analysis = null;

            if (!string.IsNullOrEmpty(analysisId))
            {
                if (m_channelLocator.TryGetAnalysisViewModel(new Guid(analysisId), true, out analysis))
                {
                    m_dataStore.AnalysisId = analysisId;
                }
                else
                {
                    //We could not find the analysis selected by the current document,
                    // probably because is originates from a document we cannot read
                    // (like a custom calculation)
                    foundExactAnalysis = false;
                }
            }

            if (analysis is null)
            {
                analysis = m_channelLocator.GetAnalysisViewModel();
                while (!IsSupportedAnalysis(analysis.CalculateOutputCapabilities()))
                {
                    if (analysis.Parent is null)
                    {
                        //We are at the root and have not found a supported child, break the cycle
                        break;
                    }

                    analysis = analysis.Parent;
                }

                var aId = analysis.TreeNode.AnalysisId;
                m_dataStore.AnalysisId = aId.ToString("D", CultureInfo.InvariantCulture);
            }
            m_analysis = analysis;
            if (!m_channelLocator.TryGetAnalysisDescription(
                    m_analysis.TreeNode.AnalysisId, out var displayName))
            {
                displayName = analysis.AnalysisDisplayName;
            }

            SelectedAnalysisName = displayName;
            CalculationResult = m_analysis.CalculationResult;

            return foundExactAnalysis;
        }

        public IEnumerable<SelectableAnalysisViewModel> AnalysisTree
        {
            get
            {
                return m_analysisTree;
            }
            private set
            {
                UpdateProperty(ref m_analysisTree, value);
            }
        }

        public bool IsSelectingAnalysis
        {
            get
            {
                return m_isSelectingAnalysis;
            }
            set
            {
                UpdateProperty(ref m_isSelectingAnalysis, value);
            }
        }

        public SelectableAnalysisViewModel? SelectedAnalysis
        {
            get
            {
                return m_selectedAnalysis;
            }
            set
            {
                if (value != m_selectedAnalysis)
                {
                    m_selectedAnalysis = value;
                    IsSelectingAnalysis = false;
                    OnPropertyChanged(nameof(SelectedAnalysis));
                }
            }
        }

        public string SelectedAnalysisName
        {
            get
            {
                return m_selectedAnalysisName;
            }
            private set
            {
                UpdateProperty(ref m_selectedAnalysisName, value);
            }
        }

        private IEnumerable<SelectableAnalysisViewModel> GetAvailableAnalysis()
        {
            return new ObservableCollection<SelectableAnalysisViewModel>(
                m_dataModel.AnalysisTreeRoot.Yield().Select(root => GetSupportedAnalysisRecursive(null, root)));
        }

        private SelectableAnalysisViewModel? GetSupportedAnalysisRecursive(
            SelectableAnalysisViewModel? parent,
            AnalysisTreeNode current)
        {
            var analysisId = current.AnalysisId;

            if (!m_channelLocator.TryGetAnalysisViewModel(analysisId, false, out var analysisViewModel))
            {
                return null;
            }
            if (!m_channelLocator.TryGetAnalysisDescription(analysisId, out var displayName))
            {
                displayName = current.AnalysisInformation.DisplayName;
            }

            var thisAnalysis = new SelectableAnalysisViewModel(
                parent,
                displayName!,
                current.AnalysisId);

            if (!string.IsNullOrEmpty(m_dataStore.AnalysisId))
            {
                thisAnalysis.IsSelected = m_dataStore.AnalysisId.Equals(
                    thisAnalysis.AnalysisId.ToString("D", CultureInfo.InvariantCulture),
                    StringComparison.Ordinal);

                if (thisAnalysis.IsSelected)
                {
                    SelectedAnalysis = thisAnalysis;
                }
            }

            foreach (var child in current.Children)
            {
                var isSupportedChild = GetSupportedAnalysisRecursive(thisAnalysis, child);
                if (isSupportedChild != null)
                {
                    thisAnalysis.Children.Add(isSupportedChild);
                }
            }

            return thisAnalysis;
        }

        private static bool IsSupportedAnalysis(AnalysisDataCapabilities capabilities)
        {
            return (capabilities & (AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.CategorySeries
                                                                        | AnalysisDataCapabilities.Matrix)) !=
                   AnalysisDataCapabilities.None;
        }

        public void AddNewBlankItem()
        {
            VisibleChannels.Add(new ChannelViewModel { DisplayIndex = VisibleChannels.Count });
        }

        public void InsertNewBlankItem(ChannelViewModel? target, bool insertAbove)
        {
            if (target == null)
            {
                return;
            }

            var targetIndex = (target.IsList && !UseFlatListView && !insertAbove
                                  ? VisibleChannels.LastIndexOf(c => c.ListId == target.ListId)
                                  : VisibleChannels.IndexOf(target))
                              + (!insertAbove ? 1 : 0);

            if (targetIndex >= VisibleChannels.Count)
            {
                VisibleChannels.Add(new ChannelViewModel());
            }
            else
            {
                VisibleChannels.Insert(targetIndex, new ChannelViewModel());
            }

            SetDisplayIndexes();
        }

        public void SetDisplayIndexes()
        {
            foreach (var (channel, index) in VisibleChannels.Select((c, i) => (c, i)))
            {
                channel.DisplayIndex = index;
            }
        }

        public bool HasAnalysis => m_analysis != null;

        public string Name
        {
            get
            {
                return m_name;
            }
            private set
            {
                UpdateProperty(ref m_name, value);
            }
        }

        public bool IsBusy
        {
            get
            {
                return m_isBusy;
            }
            private set
            {
                UpdateProperty(ref m_isBusy, value);
            }
        }

        public FullReadOnlyCalculationResult CalculationResult
        {
            get
            {
                return m_calculationResult;
            }
            private set
            {
                UpdateProperty(ref m_calculationResult, value);
            }
        }

        private void CalculationsCompleted(object? sender, AsyncCompletedEventArgs e)
        {
            try
            {
                m_dataModel.CalculationsCompleted -= CalculationsCompleted;
                CalculationResult = m_analysis.CalculationResult;
                m_isCalculated = true;
                var setNewSettings = SelectChannelsFromCalculationResult();
                if (m_hasInitializedOnce)
                {
                    if (WarnForDocumentChanges)
                    {
                        ErrorText =
                            "The defined analysis was not found in the source document, please consult this document to see what has changed.";
                    }
                    else if (setNewSettings && IsLinked)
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

        public AnalysisDataCapabilities SelectedSeriesType
        {
            get
            {
                return m_dataStore.OutputSeriesType;
            }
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

        public PointInTimeCalendarType PointInTimeCalendarType
        {
            get
            {
                return m_pointInTimeCalendarType;
            }
            private set
            {
                UpdateProperty(ref m_pointInTimeCalendarType, value);
            }
        }

        private readonly InProgressFlag m_isDoingInternalUpdates = new();
        /// <summary>
        /// Selects the channels and lists as determined by the current calculation result.
        /// </summary>
        /// <returns>True if lists or channels was removed, otherwise false</returns>
        private bool SelectChannelsFromCalculationResult()
        {
            var setNewSettings = false;
            if (CalculationResult == null || !m_isCalculated)
            {
                return setNewSettings;
            }

            var commonTitle = GetAnalysisRecommendedCommonTitle(CalculationResult);
            var currentChannelState = VisibleChannels.ToList();
            m_calculationResultChannels.Clear();
            VisibleChannels.Clear();
            if (SelectedSeriesType == AnalysisDataCapabilities.Matrix)
            {
                CreateMatrixView(m_dataStore.ChannelSettings);
                return setNewSettings;
            }

            var isPayments = SelectedSeriesType == AnalysisDataCapabilities.CategorySeries;
            if (isPayments)
            {
                PointInTimeCalendarType = PointInTimeCalendarType.Payments;
            }
            else
            {
                PointInTimeCalendarType = PointInTimeCalendarType.Observations;
            }

            var channelResults = (isPayments
                    ? CalculationResult.OrdinalSeries
                    : CalculationResult.TimeSeries)
                .ChannelCalculationResults.ToDictionary(a => a.Id);
            var lists = CalculationResult.Lists;
            var listsToDisplay = lists
                .ListChannelCalculationResults
                .Where(l => l.ChannelIds.FirstOrDefault() is { } first && channelResults.ContainsKey(first))
                .ToDictionary(l => l.Id);
            HasResults = channelResults.Any();
            DocumentHasLists = listsToDisplay.Count != 0;

            var channelViewModelFromChannel = (ReadOnlyChannelCalculationResult channel,
                ChannelSetting? setting = null) =>
            {
                ReadOnlyListChannelCalculationResult? channelList()
                {
                    if (!string.IsNullOrEmpty(channel.ListId))
                    {
                        return CalculationResult?.Lists?.ListFromListId(channel.ListId);
                    }

                    return null;
                }
                var channelViewModel = new ChannelViewModel(channel,
                    channelList(),
                    UseFlatListView)
                {
                    IsIncluded = setting?.IsIncluded ?? true,
                    ScaleFactor = setting?.ScaleFactor ?? 0,
                };
                PropertyChangedEventManager.AddHandler(channelViewModel,
                    ChannelViewChanged, nameof(ChannelViewModel.IsIncluded));
                PropertyChangedEventManager.AddHandler(channelViewModel,
                    ChannelViewChanged, nameof(ChannelViewModel.ScaleFactor));

                return channelViewModel;
            };

            var addChannel = (ChannelViewModel channel) =>
            {
                if (channel.ListId == null || UseFlatListView)
                {
                    VisibleChannels.Add(channel);
                }
                else if (listsToDisplay.TryGetValue(channel.ListId, out var list))
                {
                    var setting = m_dataStore.ChannelSettings.FirstOrDefault(a => a.Id == list.Id);
                    var channelViewModel = new ChannelViewModel(list)
                    {
                        IsIncluded = setting?.IsIncluded ?? true,
                        ScaleFactor = setting?.ScaleFactor ?? 0,
                    };
                    PropertyChangedEventManager.AddHandler(channelViewModel,
                        ChannelViewChanged, nameof(ChannelViewModel.IsIncluded));
                    PropertyChangedEventManager.AddHandler(channelViewModel,
                        ChannelViewChanged, nameof(ChannelViewModel.ScaleFactor));
                    PropertyChangedEventManager.AddHandler(channelViewModel,
                        ListExpandedStateChanged, nameof(ChannelViewModel.IsExpanded));
                    VisibleChannels.Add(channelViewModel);

                    listsToDisplay.Remove(channel.ListId);
                }

                m_calculationResultChannels.Add(channel);
            };

            foreach (var (setting, index) in m_dataStore.ChannelSettings.Select((s, i) => (s, i)))
            {
                if (setting.IsBlank)
                {
                    addChannel(new ChannelViewModel());
                    continue;
                }
                if (channelResults.TryGetValue(setting.Id, out var channel))
                {
                    addChannel(channelViewModelFromChannel(channel, setting));
                    channelResults.Remove(setting.Id);
                    continue;
                }
                if (lists.ListFromListId(setting.Id) is not null)
                {
                    continue;
                }

                setNewSettings = true;
            }
            //Append new channel
            foreach (var channel in channelResults.Values)
            {
                addChannel(channelViewModelFromChannel(channel));
            }

            EvaluateInitialListPropertyState();
            SetDisplayIndexes();

            if (m_currentChannelState != null && m_currentChannelState.Any())
            {
                NonBlankNewChannels.Clear();
                foreach (var channel in VisibleChannels)
                {
                    if (!channel.IsBlank
                        && !m_currentChannelState.Any(a => channel.Id == a.Id))
                    {
                        NonBlankNewChannels.Add(channel);
                    }
                }
            }

            CommonTitle = commonTitle;
            return setNewSettings;
        }

        public string CommonTitle
        {
            get
            {
                return m_commonTitle;
            }
            private set
            {
                UpdateProperty(ref m_commonTitle, value);
            }
        }

        private static string? GetAnalysisRecommendedCommonTitle(ReadOnlyCalculationResult calculationResult)
        {
            return (calculationResult.InternalSettings as SeriesListInternalData)?.CommonTitle
                   ?? (calculationResult.InternalSettings as FormulaInternalData)?.CommonDescription;
        }

        private void EvaluateInitialListPropertyState()
        {
            foreach (var list in VisibleChannels.Where(a => a.IsList)
                         .ToArray())
            {
                list.HasMixedScales = ListItems(list.ListId!).Any(a => a.ScaleFactor != list.ScaleFactor);
            }
        }

        public bool IsLinked
        {
            get
            {
                return m_isLinked;
            }
            set
            {
                UpdateProperty(ref m_isLinked, value);
            }
        }

        public bool UseFlatListView
        {
            get
            {
                return m_dataStore.UseFlatListView;
            }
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

        public bool DocumentHasLists
        {
            get
            {
                return m_documentHasLists;
            }
            private set
            {
                UpdateProperty(ref m_documentHasLists, value);
            }
        }

        private void CreateMatrixView(ICollection<ChannelSetting> settings)
        {
            DocumentHasLists = false;
            var matrixResult = m_calculationResult.MatrixResult;
            if (matrixResult?.Matrix == null)
            {
                return;
            }

            if (matrixResult.Matrix.ColumnCount == 0 && matrixResult.Matrix.RowCount == 0)
            {
                return;
            }

            if (settings.Count != matrixResult.Matrix.ColumnCount + matrixResult.Matrix.RowCount)
            {
                settings = AdjustSettingsToFitMatrix(matrixResult, settings);
            }

            ChannelSetting[] matrixSettings;
            if (settings == null || settings.Count == 0 || IsNonMatrixSettings(settings))
            {
                var tempSettings = new List<ChannelSetting>();
                for (var i = 0; i < matrixResult.ColumnLabels.Count; i++)
                {
                    tempSettings.Add(new ChannelSetting("c" + i, true, 0, false));
                }

                for (var i = 0; i < matrixResult.RowLabels.Count; i++)
                {
                    tempSettings.Add(new ChannelSetting("r" + i, true, 0, false));
                }

                matrixSettings = tempSettings.ToArray();
            }
            else
            {
                matrixSettings = settings.ToArray();
            }

            m_isCrossMatrix = matrixResult.IsCross;

            for (var i = 0; i < matrixSettings.Length; i++)
            {
                var setting = matrixSettings[i];
                var id = setting.Id;
                if (!int.TryParse(id.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture,
                        out var index))
                {
                    m_logger.LogError("Malformed channel setting found, matrix channels start with r och c followed by the matrix index.");
                    continue;
                }

                var isRow = id[0] == 'r';

                if (m_isCrossMatrix && isRow)
                {
                    continue;
                }

                if (index >= (isRow ? matrixResult.RowLabels.Count : matrixResult.ColumnLabels.Count))
                {
                    continue;
                }

                var channelDescription = isRow
                    ? matrixResult.RowLabels[index]
                    : matrixResult.ColumnLabels[index];
                var viewModel = new ChannelViewModel(id, channelDescription, setting.ScaleFactor)
                {
                    IsIncluded = setting.IsIncluded,
                    DisplayIndex = i,
                };
                PropertyChangedEventManager.AddHandler(viewModel,
                    ChannelViewChanged, nameof(ChannelViewModel.IsIncluded));
                PropertyChangedEventManager.AddHandler(viewModel,
                    ChannelViewChanged, nameof(ChannelViewModel.ScaleFactor));
                VisibleChannels.Add(viewModel);
            }

            HasResults = VisibleChannels.Any();
        }

        private ICollection<ChannelSetting> AdjustSettingsToFitMatrix(
            MatrixResult matrixResult,
            ICollection<ChannelSetting> settings)
        {
            if (m_currentChannelState == null)
            {
                return settings;
            }

            if (m_currentChannelState.Count > matrixResult.ColumnLabels.Count)
            {
                /*
                 * Gray magic below
                 * Since we have info on the new labels but not on the old in this case
                 * we cannot preserve the selected channels. To ensure that we don't
                 * select the wrong ones we will have to clean up the settings array to
                 * not have those old ones that are older than the actual columns.
                 *
                 * The same goes for if a column or row is removed. We cannot restore the user
                 * specification, we will have to throw this away.
                 */
                foreach (var state in m_currentChannelState)
                {
                    if (matrixResult.ColumnLabels.All(a => a != state.Description))
                    {
                        var matrixIndex = state.Id.Substring(1);
                        var columnRemoved = settings.FirstOrDefault(a => a.Id == "c" + matrixIndex);
                        settings.Remove(columnRemoved);
                        var rowRemoved = settings.FirstOrDefault(a => a.Id == "r" + matrixIndex);
                        settings.Remove(rowRemoved);
                    }
                }
            }

            var columnCount = 0;
            var rowCount = 0;
            foreach (var setting in settings)
            {
                var firstChar = setting.Id[0];
                setting.Id = firstChar.ToString() + (firstChar == 'r' ? rowCount++ : columnCount++);
            }

            return settings;
        }

        private static bool IsNonMatrixSettings(ICollection<ChannelSetting> settings)
        {
            return settings.Any(s => !int.TryParse(s.Id.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture,
                out _));
        }

        public bool HasSeriesTypeOptions
        {
            get
            {
                return m_hasSeriesTypeOptions;
            }
            private set
            {
                UpdateProperty(ref m_hasSeriesTypeOptions, value);
            }
        }

        public IEnumerable<SeriesTypeViewModel> AvailableSeriesTypes
        {
            get
            {
                return m_availableSeriesTypes;
            }
            private set
            {
                if (!ReferenceEquals(m_availableSeriesTypes, value))
                {
                    m_availableSeriesTypes = value;
                    OnPropertyChanged(nameof(AvailableSeriesTypes));
                }
            }
        }

        private void UpdateAvailableSeriesTypes()
        {
            var supportedAnalysisOutputs = m_analysis.CalculateOutputCapabilities();
            var available = new List<SeriesTypeViewModel>();
            foreach (var outputType in SupportedOutputTypes)
            {
                if ((supportedAnalysisOutputs & outputType.Value) != AnalysisDataCapabilities.None)
                {
                    available.Add(outputType);
                }
            }

            AvailableSeriesTypes = available;
            HasSeriesTypeOptions = available.Count > 1;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == nameof(SelectedAnalysis))
            {
                SelectAnalysis(SelectedAnalysis?.AnalysisId.ToString("D", CultureInfo.InvariantCulture));
                UpdateAvailableSeriesTypes();
                var newType = GetPreferredAnalysisOutputType(SelectedSeriesType);
                if (newType == SelectedSeriesType)
                {
                    SelectChannelsFromCalculationResult();
                }
                else
                {
                    SelectedSeriesType = newType;
                }
            }
            else if (args.PropertyName == nameof(SelectedSeriesType))
            {
                SelectChannelsFromCalculationResult();
            }
        }

        private AnalysisDataCapabilities GetPreferredAnalysisOutputType(AnalysisDataCapabilities actual)
        {
            var analysisOutputs = m_analysis.CalculateOutputCapabilities();
            if ((analysisOutputs & actual) !=
                AnalysisDataCapabilities.None
               )
            {
                return actual;
            }
            if ((analysisOutputs & AnalysisDataCapabilities.TimeSeries) != AnalysisDataCapabilities.None)
            {
                return AnalysisDataCapabilities.TimeSeries;
            }
            if ((analysisOutputs & AnalysisDataCapabilities.CategorySeries) != AnalysisDataCapabilities.None)
            {
                return AnalysisDataCapabilities.CategorySeries;
            }
            if ((analysisOutputs & AnalysisDataCapabilities.Matrix) != AnalysisDataCapabilities.None)
            {
                return AnalysisDataCapabilities.Matrix;
            }

            return actual;
        }

        public void OnDropped(ChannelViewModel source)
        {
            if (UseFlatListView || !source.IsExpanded)
            {
                return;
            }

            source.IsExpanded = false;
            source.IsExpanded = true;
        }

        public ChannelViewModel? GetItemById(string id)
        {
            return VisibleChannels.FirstOrDefault(c => c.Id == id);
        }

        public void CleanUp()
        {
            foreach (var channelViewModel in AllChannels)
            {
                PropertyChangedEventManager.RemoveHandler(channelViewModel, ChannelViewChanged, string.Empty);
            }
        }

        private void ListExpandedStateChanged(object? sender, PropertyChangedEventArgs e)
        {
            var channel = sender as ChannelViewModel;
            if (channel == null)
            {
                return;
            }

            if (channel.IsExpanded)
            {
                var indexOf = VisibleChannels.IndexOf(c => c.ListId == channel.ListId);
                foreach (var subItem in ListItems(channel.ListId))
                {
                    if (indexOf == VisibleChannels.Count)
                    {
                        VisibleChannels.Add(subItem);
                    }
                    else
                    {
                        VisibleChannels.Insert(++indexOf, subItem);
                    }
                }
            }
            else
            {
                foreach (var subItem in ListItems(channel.ListId))
                {
                    VisibleChannels.Remove(subItem);
                }
            }
        }

        public IEnumerable<ChannelViewModel> ListItems(string id)
        {
            return m_calculationResultChannels.Where(c => c.ListId == id);
        }

        private void ChannelViewChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (m_isDoingInternalUpdates.IsClaimed)
            {
                return;
            }

            if (!(sender is ChannelViewModel channelViewModel))
            {
                return;
            }

            using var _ = m_isDoingInternalUpdates.Claim();
            var item = ListItems(channelViewModel.ListId!);
            if (channelViewModel.IsList)
            {
                if (e.PropertyName == nameof(ChannelViewModel.IsIncluded))
                {
                    // Propagate the checkbox state to list items
                    foreach (var listItem in item)
                    {
                        listItem.IsIncluded = channelViewModel.IsIncluded;
                    }
                }
                else if (e.PropertyName == nameof(ChannelViewModel.ScaleFactor))
                {
                    // Propagate the scalefactor to list items
                    foreach (var listItem in item)
                    {
                        listItem.ScaleFactor = channelViewModel.ScaleFactor;
                    }

                    channelViewModel.HasMixedScales = false;
                }
            }
            else if (channelViewModel.ListId != null)
            {
                // An individual scale factor changed, update the hasmixedscales on the "parent"
                var list = VisibleChannels.First(c => c.IsList && c.ListId == channelViewModel.ListId);
                list.HasMixedScales = !item.All(c => c.ScaleFactor == list.ScaleFactor);
            }

            StoreChannelSettings();
        }

        private IEnumerable<ChannelViewModel> AllChannels
        {
            get
            {
                if (!UseFlatListView)
                {
                    return VisibleChannels.SelectMany(c => c.IsList && !c.IsExpanded
                        ? ListItems(c.ListId!).Prepend(c)
                        : c.Yield());
                }

                return VisibleChannels;
            }
        }

        public void StoreChannelSettings()
        {
            var b = AllChannels;
            if (IsMatrix && m_isCrossMatrix)
            {
                var channels = b.Where(a => !a.IsBlank).ToArray();
                var toAdd = new List<ChannelViewModel>();
                foreach (var channel in channels)
                {
                    toAdd.Add(channel);
                }

                for (var i = 0; i < channels.Length; i++)
                {
                    var temp = channels[i];
                    var matrixIndex = temp.Id.Substring(1);
                    toAdd.Add(new ChannelViewModel("r" + matrixIndex, temp.Description!, temp.ScaleFactor)
                    {
                        DisplayIndex = temp.DisplayIndex,
                        IsIncluded = temp.IsIncluded
                    });
                }

                b = toAdd;
            }

            m_dataStore.ChannelSettings.Clear();
            m_dataStore.ChannelSettings.AddRange(
                b.Select(c => new ChannelSetting(c.Id, c.IsIncluded, c.ScaleFactor, c.IsBlank)));
        }
    }
}
