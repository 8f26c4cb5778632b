/*
 * View model behind a cross-section analysis panel. It adds to CrossSectionProperties a list of
 * channel view models, a collection of operations wrapped in per-function view models, and
 * commands to add, remove, cut, copy and paste operations. Initialize must run first: it stores
 * the document and analysis id, forwards property edits to the document, subscribes to manuscript
 * changes and pulls in the current result. UpdateResult rebuilds the channels and matches every
 * operation's series definitions to them, and the selected operation's inclusion flags are
 * mirrored onto the channels. A shared recursive flag marks these internal writes so they are not
 * reported back as user edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Documents;

public sealed class CrossSectionViewProperties :
    CrossSectionProperties, IAnalysisViewModel, ICommandTarget
{ 
    /// <summary>
    /// Default percentage for the two tail-mean functions. It is used both as the Parameter of a
    /// newly added operation and as the default text in its view model, so the two always match.
    /// </summary>
    private const int LowerPercentileMeanDefaultValue = 5;
    private const int UpperPercentileMeanDefaultValue = 5;
    private readonly IConverter m_converter;
    private readonly IRecordFactory m_recordFactory;
    /// <summary>
    /// Null until Initialize runs. Most methods below dereference it without a check.
    /// </summary>
    private IManuscriptDataViewModel m_document;
    private bool m_isInitializedWithData;
    private Guid m_analysisId;
    private ICrossSectionOperationViewModel m_currentOperation;
    /// <summary>
    /// Set by DoCopyOperation and null until the first copy. The paste command's can-execute
    /// predicate reads it.
    /// </summary>
    private CrossSectionOperation m_copiedOperation;
    /// <summary>
    /// Set by UpdateOperationChannels when a stale series definition is dropped. The next
    /// property-change callback in Initialize clears it and reports one whole-record change
    /// instead.
    /// </summary>
    private bool m_hasRemovedChannels;
    private bool m_hasLists;
    /// <summary>
    /// Every channel view model, rebuilt in UpdateResult. VisibleChannels is filled from it by
    /// NestedChannels, using the input list result.
    /// </summary>
    public ObservableCollection<CrossSectionChannelViewProperties> Channels { get; } = new();
    public ObservableCollection<CrossSectionChannelViewProperties> VisibleChannels { get; } = new();

    private readonly RoutedCommandHelper m_routedCommandHelper = new();
    /// <summary>
    /// Claimed around writes this class makes itself. Both the property-change listener and
    /// ChannelPropertiesChanged return early while it is held.
    /// </summary>
    private readonly RecursiveFlag m_isDoingInternalUpdates = new();

    public CrossSectionViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state, IRecordFactory recordFactory)
    {
        m_converter = converter;
        m_recordFactory = recordFactory;
        // Views are created on demand by CreateOperationViewModel for each item in
        // Operations.Operations. The commands only edit that underlying list.
        OperationCollection = new WrappingObservableCollection<CrossSectionOperation, ICrossSectionOperationViewModel>(Operations.Operations, CreateOperationViewModel);

        m_routedCommandHelper.AddHandler(ApplicationCommands.Help, _ => showHelp.Show("crosssectionanalysis"));
        State = state;
        AddOperationCommand = new DelegateCommand<CrossSectionFunction?>(DoAddOperation);
        RemoveOperationCommand = new DelegateCommand(DoRemoveOperation);
        CutOperationCommand = new DelegateCommand(DoCutOperation);
        CopyOperationCommand = new DelegateCommand(DoCopyOperation);
        // The predicate reads a field that raises no notification, so DoCopyOperation calls
        // RaiseCanExecuteChanged itself.
        PasteOperationCommand = new DelegateCommand(DoPasteOperation, () => m_copiedOperation != null);
    }

    public bool HasLists
    {
        get => m_hasLists;
        private set => UpdateProperty(ref m_hasLists, value, nameof(HasLists));
    }

    private ReadOnlyListCalculationResult GetListInfo()
    {
        // Returns null before Initialize. ChannelPropertiesChanged dereferences the result,
        // relying on its m_isInitializedWithData guard.
        return m_document?.GetInputListCalculationResult(m_analysisId);
    }

    public WrappingObservableCollection<CrossSectionOperation, ICrossSectionOperationViewModel> OperationCollection { get; }

    public IViewPropertiesState State { get; }

    public FillDownHandler<CrossSectionChannelViewProperties> FillDownHandler { get; private set; }

    public ICommand AddOperationCommand { get; }

    public ICommand RemoveOperationCommand { get; }

    public ICommand CutOperationCommand { get; }

    public ICommand CopyOperationCommand { get; }

    public ICommand PasteOperationCommand { get; }

    /// <summary>
    /// A null argument does nothing. Otherwise this builds an operation with a new channel id, the
    /// next index, and one series definition per current channel that takes that channel's
    /// IsIncludedInOperation.
    /// </summary>
    private void DoAddOperation(CrossSectionFunction? function)
    {
        if (!function.HasValue)
        {
            return;
        }

        var index = GetOperationIndex();
        var newOperation = new CrossSectionOperation
        {
                ChannelId = Manuscript.CreateChannelId(),
                Function = function.Value,
                Index = index,
                IsNewFormat = true
        };

        // Only the two tail-mean functions get an explicit default parameter. Other functions keep
        // whatever Parameter the new object starts with.
        if (function == CrossSectionFunction.UpperPercentileMean)
        {
            newOperation.Parameter = UpperPercentileMeanDefaultValue;
        }

        if (function == CrossSectionFunction.LowerPercentileMean)
        {
            newOperation.Parameter = LowerPercentileMeanDefaultValue;
        }

        newOperation.Channels.AddRange(Channels.Select(channel => new CrossSectionSeriesDefinition
        {
                ChannelId = channel.AnalysisChannelId,
                IsIncluded = channel.IsIncludedInOperation,
                IsNew = false
        }));
        Operations.Operations.Add(newOperation);
    }

    /// <summary>
    /// Takes the last operation in list order, not the largest index. With indices 0, 5, 2 the
    /// result is 3, and with no operations it is 0.
    /// </summary>
    private int GetOperationIndex()
    {
        var index = 0;
        var maybeOperation = Operations.Operations.LastOrDefault();
        if (maybeOperation != null)
        {
            index = maybeOperation.Index + 1;
        }

        return index;
    }

    /// <summary>
    /// Removing the base operation from Operations.Operations is the whole removal step. The
    /// wrapped view model is not touched directly.
    /// </summary>
    private void DoRemoveOperation()
    {
        if (CurrentOperation != null)
        {
            Operations.Operations.Remove(CurrentOperation.BaseOperation);
        }
    }

    private void DoCutOperation()
    {
        // Copy runs first, while CurrentOperation still points at the operation being cut.
        DoCopyOperation();
        DoRemoveOperation();
    }

    private void DoCopyOperation()
    {
        if (CurrentOperation == null)
        {
            return;
        }

        m_copiedOperation = CopyOf(CurrentOperation.BaseOperation);
        ((DelegateCommand)PasteOperationCommand).RaiseCanExecuteChanged();
    }

    private void DoPasteOperation()
    {
        // The stored copy is copied again on each paste, so the same clipboard item can be pasted
        // many times. Each pasted operation takes the next index instead of keeping the one it was
        // copied with.
        var operation = CopyOf(m_copiedOperation);
        operation.Index = GetOperationIndex();
        Operations.Operations.Add(operation);
    }

    /// <summary>
    /// A copy with a fresh channel id that keeps the function, its parameters, the name and which
    /// series are included.
    /// </summary>
    private static CrossSectionOperation CopyOf(CrossSectionOperation source)
    {
        var copy = source.Clone();
        copy.CustomName = source.CustomName;
        // Forced to the new format, as DoAddOperation does.
        copy.IsNewFormat = true;
        // Each series definition is rebuilt with the source's channel id and inclusion, and with
        // IsNew false.
        copy.Channels.AddRange(source.Channels.Select(channel => new CrossSectionSeriesDefinition
        {
                ChannelId = channel.ChannelId,
                IsIncluded = channel.IsIncluded,
                IsNew = false
        }));
        return copy;
    }

    /// <summary>
    /// Picks a view model by function. Percentile gets default "50", the tail means get 5, and both
    /// correlation functions get a "Length" parameter with default "22". Any other function gets
    /// the plain view model.
    /// </summary>
    private static ICrossSectionOperationViewModel CreateOperationViewModel(CrossSectionOperation baseOperation)
    {
        if (baseOperation.Function == CrossSectionFunction.Percentile)
        {
            return new CrossSectionParameterOperationViewModel(baseOperation, "Percentile", "%", "50");
        }

        if (baseOperation.Function == CrossSectionFunction.UpperPercentileMean)
        {
            return new CrossSectionParameterOperationViewModel(
                    baseOperation: baseOperation,
                    parameterName: "Upper tail mean",
                    parameterDescription: "%",
                    defaultParameterText:
                    UpperPercentileMeanDefaultValue.ToString(CultureInfo.CurrentCulture));
        }

        if (baseOperation.Function == CrossSectionFunction.LowerPercentileMean)
        {
            return new CrossSectionParameterOperationViewModel(
                    baseOperation: baseOperation,
                    parameterName: "Lower tail mean",
                    parameterDescription: "%",
                    defaultParameterText:
                    LowerPercentileMeanDefaultValue.ToString(CultureInfo.CurrentCulture));
        }

        if (baseOperation.Function == CrossSectionFunction.AverageAbsoluteCorrelation ||
            baseOperation.Function == CrossSectionFunction.AverageCorrelation)
        {
            return new CrossSectionParameterOperationViewModel(
                    baseOperation: baseOperation,
                    parameterName: "Length",
                    parameterDescription: "Correlation length",
                    defaultParameterText: "22");
        }

        return new CrossSectionOperationViewModel(baseOperation);
    }

    public ICrossSectionOperationViewModel CurrentOperation
    {
        get => m_currentOperation;
        // Assigning the same reference does nothing. On a change, the channel flags are updated
        // before the notifications are raised, so listeners see channels that already match the
        // new selection.
        set
        {
            if (m_currentOperation != value)
            {
                m_currentOperation = value;
                SelectOperationChannels();
                OnPropertyChanged(nameof(CurrentOperation));
                OnPropertyChanged(nameof(HasOperationSelected));
            }
        }
    }

    public bool HasOperationSelected => m_currentOperation != null;

    /// <summary>
    /// The order matters. The document and id are set first because the fill-down handler, the
    /// listener and UpdateResult all use them. IsInitializedWithData is set last, so channel events
    /// raised during the first UpdateResult are ignored.
    /// </summary>
    public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
    {
        m_document = document;
        m_analysisId = analysisId;
        this.FillDownHandler = new FillDownHandler<CrossSectionChannelViewProperties>(m_document);

        PropertyChangeListener.Listen(
                target: this,
                callback: (path, items, name, source) =>
                {
                    // Internal writes, such as applying stored properties or mirroring inclusion
                    // flags, are not reported as user edits.
                    if (m_isDoingInternalUpdates.IsClaimed)
                    {
                        return;
                    }

                    // After series definitions were removed, the whole record is reported once,
                    // labelled with the description of the property that fired. The flag is
                    // cleared first so the next callback takes the normal path.
                    if (m_hasRemovedChannels)
                    {
                        m_hasRemovedChannels = false;
                        var description = ManuscriptPropertiesBase.GetPropertyDescription(source, name);
                        m_document.PropertiesChanged(
                                analysisId: m_analysisId,
                                record: this,
                                propertyName: null,
                                changeDescription: $"Change of {description}");
                        return;
                    }

                    // The normal path passes the property path, items, source and name on to the
                    // document.
                    m_document.PropertiesChanged(m_analysisId, path, items, source, name);
                });

        ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);

        UpdateResult();
        IsInitializedWithData = true;
    }

    public bool IsBusyDuringCalculate => false;

    public bool IsInitializedWithData
    {
        get => m_isInitializedWithData;
        private set => UpdateProperty(
                storage: ref m_isInitializedWithData,
                value: value,
                propertyName: nameof(IsInitializedWithData));
    }

    /// <summary>
    /// Wraps the base property in an undo transaction. The internal flag is claimed so the listener
    /// does not also report the base property's change. The operation definitions are updated
    /// before the new value is assigned, and one description is then sent to the document before
    /// commit.
    /// </summary>
    public bool CurrentIncludeNewSeriesAutomatically
    {
        get => IncludeNewSeriesAutomatically;
        set
        {
            if (value == CurrentIncludeNewSeriesAutomatically)
            {
                return;
            }

            using var transaction = new ManuscriptViewModelUndoTransaction(
                    target: m_document,
                    description: "Change of automatic series inclusion");
            using var doingInternalUpdates = m_isDoingInternalUpdates.Claim();
            UpdateOperationChannels();
            IncludeNewSeriesAutomatically = value;
            m_document.PropertiesChanged(
                    analysisId: m_analysisId,
                    record: this,
                    propertyName: null,
                    changeDescription: "Changed include new series series automatically");
            transaction.Commit();
        }
    }

    /// <summary>
    /// Reports no capability flags.
    /// </summary>
    public AnalysisViewModelCapabilities Capabilities => 0;

    /// <summary>
    /// A result that is ready for this analysis only refreshes channel titles. Any other event for
    /// this analysis triggers a full UpdateResult, and events for other analyses are ignored.
    /// </summary>
    private void ManuscriptChanged(object sender, PartialCalculationResult e)
    {
        if (e.IsReadyFor(m_analysisId))
        {
            AnalysisViewHelper.UpdateTitlesAfterCalculate(e.Result, Channels);
        }
        else if (e.IsFor(m_analysisId))
        {
            UpdateResult();
        }
    }

    /// <summary>
    /// Attached to each channel by UpdateChannelsFromPreparedResult. It ignores events before
    /// initialization, during internal updates, and from senders that are not channel view models.
    /// </summary>
    private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
    {
        if (!m_isInitializedWithData || m_isDoingInternalUpdates.IsClaimed ||
            sender is not CrossSectionChannelViewProperties channel)
        {
            return;
        }

        // An inclusion toggle edits the selected operation's definitions, so CurrentOperation must
        // be set here. Any other property is passed to the document as a channel property change.
        if (e.PropertyName == nameof(CrossSectionChannelViewProperties.IsIncludedInOperation))
        {
            // Claimed so that writing to the definitions does not feed back into this handler or
            // the listener.
            using var doingInternalUpdates = m_isDoingInternalUpdates.Claim();

            // A list channel applies its state to each member channel and to itself, inside one
            // undo transaction. Ids with no definition in the current operation are skipped by
            // WhereNotNull.
            if (channel.IsList)
            {
                using var transaction = new ManuscriptViewModelUndoTransaction(
                        target: m_document,
                        description: "List include changed");

                var affectedChannels = GetListInfo().ListFromListId(channel.ListId).ChannelIds.Append(
                                               channel.AnalysisChannelId)
                                       .Select(
                                               id => CurrentOperation.BaseOperation.Channels.FirstOrDefault(
                                                       c => c.ChannelId == id))
                                       .WhereNotNull();

                foreach (var affectedChannel in affectedChannels)
                {
                    affectedChannel.IsIncluded = channel.IsIncludedInOperation;
                }

                m_document.PropertiesChanged(
                        analysisId: m_analysisId,
                        record: this,
                        propertyName: null,
                        changeDescription: "List included in operation");
                transaction.Commit();
            }
            else
            {
                // First requires a matching definition. UpdateOperationChannels adds one for every
                // channel in Channels to each operation.
                var channelDefinition = CurrentOperation.BaseOperation.Channels.First(
                        c => c.ChannelId == channel.AnalysisChannelId);
                channelDefinition.IsIncluded = channel.IsIncludedInOperation;
                m_document.PropertiesChanged(
                        analysisId: m_analysisId,
                        record: this,
                        propertyName: null,
                        changeDescription: "Channel included in operation");
            }
        }
        else
        {
            m_document.ChannelPropertiesChanged(
                    analysisId: m_analysisId,
                    sender: this,
                    channel: channel,
                    propertyName: e.PropertyName);
        }
    }

    private void UpdateResult()
    {
        var result = m_document.GetCalculationResult(m_analysisId);
        // Nothing happens until there is a result with analysis properties and cross-section
        // internal settings.
        if (result?.AnalysisProperties == null ||
            result.InternalSettings is not ZallaRen.Analytics.Analyses.CrossSection.CrossSectionInternalSettings
                    crossSectionInternalSettings)
        {
            return;
        }

        using var doingInternalUpdates = m_isDoingInternalUpdates.Claim();

        // The stored properties are applied onto this object, followed by the channel rebuild and
        // the definition matching, all under the internal flag.
        ManuscriptUtilities.ApplyProperties2<CrossSectionProperties>(
                crossSectionInternalSettings.Properties,
                this,
                m_recordFactory,
                null);

        AnalysisViewHelper.UpdateChannelsFromPreparedResult(
                result,
                Channels,
                ChannelPropertiesChanged,
                m_converter);

        UpdateOperationChannels();

        if (CurrentOperation == null)
        {
            // Selecting the first operation goes through the setter, which mirrors its inclusion
            // flags onto the channels.
            CurrentOperation = OperationCollection.FirstOrDefault();
        }

        // Raised every time, because the setter raises it only when the selection actually
        // changes.
        OnPropertyChanged(nameof(HasOperationSelected));

        AnalysisViewHelper.NestedChannels(Channels, VisibleChannels, m_document.GetInputListCalculationResult(m_analysisId));
        HasLists = Channels.Any(c => c.IsList);
    }

    /// <summary>
    /// Uses a set of each operation's definition ids and strikes off every id matched by a channel.
    /// Channels with no definition get one, and ids left in the set are removed. With definitions
    /// A, B, C and channels A, B, D: D is added, C is removed, and m_hasRemovedChannels becomes
    /// true.
    /// </summary>
    private void UpdateOperationChannels()
    {
        foreach (var operation in Operations.Operations)
        {
            var channelIds = operation.Channels.Select(a => a.ChannelId).ToHashSet();
            foreach (var channel in Channels)
            {
                channelIds.Remove(channel.AnalysisChannelId);

                var definition = operation.Channels.FirstOrDefault(a => a.ChannelId == channel.AnalysisChannelId);
                if (definition == null)
                {
                    definition = new CrossSectionSeriesDefinition
                    {
                            ChannelId = channel.AnalysisChannelId,
                            IsNew = false,
                            IsIncluded = IncludeNewSeriesAutomatically,
                            HasUnsavedProperties = true
                    };
                    // A new member of a list, not a list itself, takes its list's inclusion when
                    // the list has a definition in this operation. This overrides the automatic
                    // default.
                    if (channel.ListId != null && !channel.IsList)
                    {
                        var listDefinition = operation.Channels.FirstOrDefault(a => a.ChannelId == channel.ListId);
                        if (listDefinition != null)
                        {
                            definition.IsIncluded = listDefinition.IsIncluded;
                        }
                    }

                    operation.Channels.Add(definition);
                }

                // Only the selected operation's flags are shown on the channel view models.
                if (CurrentOperation != null && operation == CurrentOperation.BaseOperation)
                {
                    channel.IsIncludedInOperation = definition.IsIncluded;
                }
            }

            foreach (var removedChannelId in channelIds)
            {
                var definitionToRemove = operation.Channels.FirstOrDefault(a => a.ChannelId == removedChannelId);
                if (definitionToRemove != null)
                {
                    m_hasRemovedChannels = operation.Channels.Remove(definitionToRemove);
                }
            }
        }

        // With no operations there are no definitions to show, so every channel shows the
        // automatic-inclusion setting.
        if (Operations.Operations.Count == 0)
        {
            foreach (var channel in Channels)
            {
                channel.IsIncludedInOperation = IncludeNewSeriesAutomatically;
            }
        }
    }

    /// <summary>
    /// A channel with no definition in the selected operation is shown as excluded. The flag is
    /// claimed so ChannelPropertiesChanged does not write these values back.
    /// </summary>
    private void SelectOperationChannels()
    {
        var viewModel = CurrentOperation;
        if (viewModel == null)
        {
            return;
        }

        using var doingInternalUpdates = m_isDoingInternalUpdates.Claim();

        var currentOperation = viewModel.BaseOperation;
        foreach (var channel in Channels)
        {
            var definition = currentOperation.Channels.FirstOrDefault(a => a.ChannelId == channel.AnalysisChannelId);
            channel.IsIncludedInOperation = definition != null && definition.IsIncluded;
        }
    }

    /// <summary>
    /// Routed commands go to the helper. The constructor registers only Help with it.
    /// </summary>
    void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
    {
        m_routedCommandHelper.PreviewExecute(e);
    }

    void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
    {
        m_routedCommandHelper.Execute(e);
    }

    void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
    {
        m_routedCommandHelper.CanExecute(e);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        // Any change notification for IncludeNewSeriesAutomatically also raises one for
        // CurrentIncludeNewSeriesAutomatically, so bindings to the wrapper refresh.
        if (args.PropertyName == nameof(IncludeNewSeriesAutomatically))
        {
            OnPropertyChanged(nameof(CurrentIncludeNewSeriesAutomatically));
        }

        base.OnPropertyChanged(args);
    }

}
