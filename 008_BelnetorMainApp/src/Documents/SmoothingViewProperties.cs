/*
 * Backs the editing view of a smoothing analysis: it keeps the rows in ChannelMethods in step with
 * the stored calculation result, passes user edits on to the document, and offers add, delete and
 * fill-down of smoothing method definitions. Initialize must run before any command or fill-down,
 * because those paths use m_document with a null-forgiving operator. A claimed
 * m_isDoingInternalUpdates flag marks changes this class makes itself, so the property listener
 * does not report them back as user edits. Definitions that share a Tag form a group made from one
 * list row: edits on the list row flow to its members, and deleting one member deletes the whole
 * group.
 */
#nullable enable

namespace Belnetor.MainApp.Documents;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Smoothing;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using ZallaRen.AnalyticsProperties;
using DocumentVariable = ZallaRen.AnalyticsProperties.Analyses.DocumentVariable;

public sealed class SmoothingViewProperties : SmoothingProperties, IAnalysisViewModel, ICommandTarget {

    /// <summary>
    /// Used when stored properties are applied back onto this object, so definitions come back as
    /// the registered view-property type.
    /// </summary>
    private readonly RecordFactory m_recordFactory;
    private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
    private IManuscriptDataViewModel? m_document = default;
    /// <summary>
    /// While claimed, the property listener returns at once, so list propagation and channel
    /// refreshes are not reported as separate user edits.
    /// </summary>
    private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
    private bool m_isInitializedWithData = false;
    /// <summary>
    /// Stays Guid.Empty until Initialize supplies the analysis this view edits.
    /// </summary>
    private Guid m_analysisId = default;
    private IReadOnlyDictionary<string, DocumentVariable>? m_variableLookup = default;

    /// <summary>
    /// One row per definition, matched by ChannelId; it holds both list header rows and their
    /// member rows.
    /// </summary>
    public ObservableCollection<SmoothingMethodDefinitionViewProperties> ChannelMethods { get; } = new ObservableCollection<SmoothingMethodDefinitionViewProperties>();

    public SmoothingViewProperties(IShowHelpTopic showHelp, IViewPropertiesState state, RecordFactory recordFactory) {

        // GetListInfo is passed as a callback, so list information is read when it is needed and
        // is null until Initialize has set the document.
        this.VisibleChannels = new ListObservableCollectionWrapper<SmoothingMethodDefinitionViewProperties>(this.ChannelMethods, GetListInfo);

        m_routedCommandHelper.AddHandler(ApplicationCommands.Help, _ => showHelp.Show("smoothinganalysis"));
        this.State = state;
        m_recordFactory = recordFactory;

        // UpdateChannels casts every definition to SmoothingMethodDefinitionViewProperties, so
        // definitions must be created as that type.
        recordFactory.RegisterType<SmoothingMethodDefinition, SmoothingMethodDefinitionViewProperties>();
        this.DeleteMethodCommand = new DelegateCommand<object?>(this.ExecuteDeleteMethod);
        this.AddMethodCommand = new DelegateCommand<IList<object?>>(this.ExecuteAddMethod);
    }

    #region Add and Delete Channels

    public ICommand AddMethodCommand { get; }

    private void ExecuteAddMethod(IList<object?>? commandParameter) {

        // The parameter must be exactly two items, the analysis channel id and then the
        // SmoothingMethod; anything else is ignored, and items of other types make the casts
        // throw.
        if (commandParameter is not { Count: 2 }) {
            return;
        }

        string analysisChannelId = (string)commandParameter[0]!;
        SmoothingMethod calculationMethod = (SmoothingMethod)commandParameter[1]!;

        // If no row shows that channel, nothing is added and no undo transaction is opened.
        var channel = this.ChannelMethods.FirstOrDefault(a => a.AnalysisChannelId == analysisChannelId);

        if (channel is null) {
            return;
        }

        // Copies list membership, expansion state and frequency from the template row, sets the
        // chosen method and optional tag, then adjusts the new definition for ordinal channels.
        SmoothingMethodDefinitionViewProperties Create(SmoothingMethodDefinitionViewProperties channel, string? tag = null) => (SmoothingMethodDefinitionViewProperties)new SmoothingMethodDefinitionViewProperties() {
            Method = calculationMethod,
            AnalysisChannelId = channel.AnalysisChannelId,
            IsExpanded = channel.IsExpanded,
            IsList = channel.IsList,
            ListId = channel.ListId,
            Tag = tag,
            Frequency = channel.Frequency
        }.AdjustForOdinal(channel.IsOrdinal);

        // Commit runs only after every definition has been added, so the whole addition is
        // recorded under one "Added method" transaction.
        using var undoTransaction = new ManuscriptViewModelUndoTransaction(m_document!, "Added method");

        // For a list row, one definition is added for each distinct channel sharing its ListId,
        // header included, all with one new tag. For example, header X with members A and B gives
        // three definitions X, A, B tagged alike, so they can later be edited and deleted
        // together.
        if (channel.IsList) {
            string tag = Manuscript.CreateChannelId();
            var listInfo = GetListInfo();
            foreach (var c in this.ChannelMethods.Where(c => c.ListId == channel.ListId).DistinctBy(c => c.AnalysisChannelId)) {
                var entry = Create(c, tag);
                // Gives each member entry its position key inside the list; header entries are
                // left without one by SetOrder.
                SetOrder(listInfo, entry);
                this.Methods.Definitions.Add(entry);
            }
        } else {
            this.Methods.Definitions.Add(Create(channel));
        }

        undoTransaction.Commit();
    }

    public ICommand DeleteMethodCommand { get; }

    private void ExecuteDeleteMethod(object? commandParameter) {

        // Accepts either the selected items as an IList or a single definition; any other
        // parameter does nothing.
        if (commandParameter is not IList list) {
            if (commandParameter is not SmoothingMethodDefinitionViewProperties oneMethod) {
                return;
            }
            list = new List<SmoothingMethodDefinitionViewProperties> { oneMethod };
        }

        // The count in the description counts every item passed in, including items that are
        // skipped below because they are not definitions.
        using var undoTransaction = new ManuscriptViewModelUndoTransaction(m_document!, "Removed " + list.Count + " smoothing methods");

        foreach (var item in list) {
            if (item is SmoothingMethodDefinitionViewProperties method) {

                this.Methods.Definitions.Remove(method);

                // A tagged definition came from a list add, so all definitions with the same tag
                // are removed as well; ToList takes a snapshot because Definitions is changed
                // inside the loop.
                if (method.Tag is not null) {
                    foreach (var g in this.Methods.Definitions.Where(m => m.Tag == method.Tag).ToList()) {
                        this.Methods.Definitions.Remove(g);
                    }
                }
            }
        }

        undoTransaction.Commit();
    }

    public ListObservableCollectionWrapper<SmoothingMethodDefinitionViewProperties> VisibleChannels { get; }

    #endregion Add and Delete Channels

    /// <summary>
    /// Null until Initialize creates it.
    /// </summary>
    public FillDownHandler<SmoothingMethodDefinitionViewProperties>? FillDownHandler { get; private set; }

    public IViewPropertiesState State { get; }

    public IReadOnlyDictionary<string, DocumentVariable>? VariableLookup {
        get => m_variableLookup;
        private set => UpdateProperty(ref m_variableLookup, value);
    }

    /// <summary>
    /// List layout comes from the parent analysis's result; with no document the result is null,
    /// and a missing parent id falls back to Guid.Empty.
    /// </summary>
    private ReadOnlyListCalculationResult? GetListInfo() {
        return m_document?.GetCalculationResult(m_document?.FindParentAnalysisId(m_analysisId) ?? Guid.Empty)?.Lists;
    }

    void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender) {

        m_analysisId = analysisId;
        m_document = document;

        this.FillDownHandler = new SmoothingFillDown(this);
        // Every data change in the document rebuilds the channel rows.
        ManuscriptDataChangedEventManager.AddHandler(m_document, (o, e) => this.UpdateChannels());

        PropertyChangeListener.Listen(
            this,
            (path, itemsInPath, propertyName, source) => {

                if (m_isDoingInternalUpdates.IsClaimed) {
                    return;
                }

                // Handle source property reset (i.e. consider us edited if the result doesn't exist or has the wrong id)
                using var clearSourceTransaction = m_document.MaybeClearSourcePropertyFor(m_analysisId, path, source, propertyName);

                using (m_isDoingInternalUpdates.Claim()) {

                    // The item after the first in the path is the method collection when the
                    // change came from a definition inside Methods.
                    SmoothingMethodCollection? collection = itemsInPath.Skip(1).FirstOrDefault() as SmoothingMethodCollection;
                    if (collection is not null) {
                        if (source is SmoothingMethodDefinitionViewProperties def) {
                            if (def.IsList) {
                                // The changed value is read from the list row by reflection and
                                // copied to each member with the same tag that is not itself a
                                // list row and not marked custom; an unknown property name throws.
                                var propInfo = def.GetType().GetProperty(propertyName) ?? throw new ArgumentOutOfRangeException(nameof(propertyName));
                                var propertyValue = propInfo.GetValue(def);
                                foreach (var child in collection.Definitions.Where(d => def.Tag == d.Tag && !d.IsList && !d.IsCustom)) {
                                    propInfo.SetValue(child, propertyValue);
                                }
                            } else { // Not list

                                // Reset IsCustom
                                if (AnalysisViewHelper.ShouldSetCustom(def, propertyName)) {
                                    // Editing a member's own setting marks it custom, so later
                                    // list-row edits skip it because of the filter above.
                                    def.IsCustom = true;
                                } else if (propertyName == nameof(SmoothingChannelProperties.IsCustom) && !def.IsCustom) {
                                    // Reset the values back to the list.
                                    var top = collection.Definitions.First(d => d.IsList && d.Tag == def.Tag);
                                    def.CalculateStdDev = top.CalculateStdDev;
                                    def.ConfidenceInterval = top.ConfidenceInterval;
                                    def.Factor = top.Factor;
                                    def.FactorType = top.FactorType;
                                    def.Lambda = top.Lambda;
                                    def.Length = top.Length;
                                    def.LongPeriod = top.LongPeriod;
                                    def.LongPeriodUnit = top.LongPeriodUnit;
                                    def.Method = top.Method;
                                    def.ShortPeriod = top.ShortPeriod;
                                    def.ShortPeriodUnit = top.ShortPeriodUnit;
                                    def.Unit = top.Unit;
                                }

                            }

                            // Lower and upper std-dev channel ids are ensured on the list row for
                            // list members, or on the definition itself for list rows and
                            // standalone channels.
                            if (propertyName is nameof(SmoothingChannelProperties.CalculateStdDev) or nameof(SmoothingChannelProperties.CalculateStdDevSource)) {
                                if (def.IsList || def.ListId is null) {
                                    MaybeCreateStdDevChannelIds(def);
                                } else {
                                    var top = collection.Definitions.First(m => m.IsList && m.Tag == def.Tag);
                                    MaybeCreateStdDevChannelIds(top);
                                }
                            }

                            // A definition edit is reported as one change of the whole view model
                            // instead of per path.
                            m_document.PropertiesChanged(m_analysisId, this, null, "Changed something on a list.", this.VariableLookup);

                            clearSourceTransaction?.Commit();
                            return;
                        }
                    }
                }

                // Changes that are not on a definition are forwarded with their full path.
                m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, this.VariableLookup);

                clearSourceTransaction?.Commit();
            }
        );

        this.IsInitializedWithData = true;

        // Loads rows only after the listener is attached and the view is marked initialized.
        this.UpdateChannels();
    }

    private void UpdateChannels() {

        var result = m_document!.GetCalculationResult(m_analysisId);

        // Nothing is refreshed when there is no result yet or its settings are not smoothing
        // settings.
        if ((result?.InternalSettings as SmoothingInternalSettings) is not { } internalSettings) {
            return;
        }

        using (m_isDoingInternalUpdates.Claim()) {

            ManuscriptUtilities.ApplyProperties2(internalSettings.Properties, this, m_recordFactory);

            this.VariableLookup = result.VariableLookup;

            // Without a parent result only the properties and variable lookup are refreshed; the
            // rows stay as they were.
            if (m_document.GetCalculationResult(m_document.FindParentAnalysisId(m_analysisId)) is not { } parentResult) {
                return;
            }

            var analysisTextLookup = AnalysisViewHelper.FindAnalysisTexts(result.InternalChannelSettings);

            bool hasNewChannels = false;
            // Rows matched by ChannelId below are taken out of this set; whatever is left
            // afterwards is removed from ChannelMethods.
            var allPreviousChannels = new HashSet<SmoothingMethodDefinitionViewProperties>(this.ChannelMethods);

            foreach (SmoothingMethodDefinitionViewProperties method in this.Methods.Definitions.Cast<SmoothingMethodDefinitionViewProperties>()) {

                var internals = result.FindInternalChannelSettings(method.AnalysisChannelId);

                method.Description = AnalysisViewHelper.AppendAnalysisText(analysisTextLookup, internals, internals?.Description);
                // A channel with no internal settings is shown without an input error.
                method.HasInputError = internals?.IsError ?? false;

                AnalysisViewHelper.LoadPropertiesFromMeta(method, internals?.MetaAttributes);

                // A view reset is triggered only when some analysis channel id was not shown
                // before.
                if (!this.ChannelMethods.Any(m => m.AnalysisChannelId == method.AnalysisChannelId)) {
                    hasNewChannels = true;
                }

                if (!this.ChannelMethods.Any(m => m.ChannelId == method.ChannelId)) {
                    SetOrder(parentResult.Lists, method);
                    this.ChannelMethods.Add(method);
                } else {
                    allPreviousChannels.Remove(method);
                }
            }

            foreach (var method in allPreviousChannels) {
                this.ChannelMethods.Remove(method);
            }

            // Every row is given its order again, because list positions in the parent result may
            // have changed.
            foreach (var method in this.ChannelMethods) {
                SetOrder(parentResult.Lists, method);
            }

            foreach (var list in this.ChannelMethods.Where(m => m.IsList)) {
                // A list row shows an error whenever any member row of the same list has one.
                list.HasInputError = this.ChannelMethods.Where(m => !m.IsList && m.ListId == list.ListId).Any(m => m.HasInputError);
            }

            if (hasNewChannels) {
                this.VisibleChannels.TriggerReset();
            }
        }
    }

    private static void SetOrder(ReadOnlyListCalculationResult? lists, SmoothingMethodDefinitionViewProperties method) {

        // Only list members get an order; list rows and definitions without a ListId are left
        // alone.
        if (method is not { ListId: {} listId, IsList: false }) {
            return;
        }

        if (lists?.ListFromListId(listId) is not {} list) {
            return;
        }

        var index = ReadOnlyListExtensions.IndexOf(list.ChannelIds, method.AnalysisChannelId);
        // The order is the list id followed by the channel's index as eight digits, for example
        // list "L1" at index 3 gives "L100000003", so sorting by text keeps members in list order.
        method.Order = method.ListId + index.ToString("D8");
    }

    private static void MaybeCreateStdDevChannelIds(SmoothingMethodDefinition definition) {

        // ??= keeps existing ids and creates only missing ones, so toggling std dev again keeps
        // the same output channels.
        definition.LowerStdDevChannelId ??= Manuscript.CreateChannelId();
        definition.UpperStdDevChannelId ??= Manuscript.CreateChannelId();
    }

    public bool IsBusyDuringCalculate => false;

    public bool IsInitializedWithData {
        get => m_isInitializedWithData;
        private set => UpdateProperty(ref m_isInitializedWithData, value);
    }

    public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

    /// <summary>
    /// Routed commands go to the helper, which handles Help by showing the smoothing help topic.
    /// </summary>
    void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);

    void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);

    void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

    /// <summary>
    /// Reads m_document at construction, so it is created only in Initialize.
    /// </summary>
    private sealed class SmoothingFillDown(SmoothingViewProperties viewProperties)
        : FillDownHandler<SmoothingMethodDefinitionViewProperties>(viewProperties.m_document!) {
        private readonly SmoothingViewProperties m_viewProperties = viewProperties;

        protected override void FillDown(DataGridHeaderContainer header, SmoothingMethodDefinitionViewProperties source, IEnumerable<SmoothingMethodDefinitionViewProperties> targets) {

            bool doRegular = true;

            // The custom path runs only for the Method column with exactly one selected item;
            // every other fill-down uses the base behavior.
            if (header.FillDownName == nameof(SmoothingChannelProperties.Method) && this.SelectedItems.Count == 1) {

                using (var undoTransaction = new ManuscriptViewModelUndoTransaction(m_viewProperties.m_document!, "Fill down of method")) {

                    // Targets are the other channels' list rows or standalone rows, one per
                    // analysis channel id, so list members are not filled individually.
                    foreach (var target in targets.Where(m => m.AnalysisChannelId != source.AnalysisChannelId).Where(m => m.IsList || m.ListId is null).DistinctBy(m => m.AnalysisChannelId)) {

                        // The target row is reused only when its channel appears once in the
                        // visible rows and has no method yet; otherwise a new definition is
                        // created for that channel and added alongside the existing ones.
                        bool targetExistsInAllChannels = m_viewProperties.VisibleChannels.Count(a => a.AnalysisChannelId == target.AnalysisChannelId) == 1 && target.Method == SmoothingMethod.None;

                        var sc = targetExistsInAllChannels
                            ? target
                            : new SmoothingMethodDefinitionViewProperties() {
                                AnalysisChannelId = target.AnalysisChannelId
                            };

                        // Only the twelve calculation settings are copied; tag, list and channel
                        // fields of the target are kept.
                        sc.CalculateStdDev = source.CalculateStdDev;
                        sc.ConfidenceInterval = source.ConfidenceInterval;
                        sc.Factor = source.Factor;
                        sc.FactorType = source.FactorType;
                        sc.Lambda = source.Lambda;
                        sc.Length = source.Length;
                        sc.LongPeriod = source.LongPeriod;
                        sc.LongPeriodUnit = source.LongPeriodUnit;
                        sc.Method = source.Method;
                        sc.ShortPeriod = source.ShortPeriod;
                        sc.ShortPeriodUnit = source.ShortPeriodUnit;
                        sc.Unit = source.Unit;

                        // Std-dev channel ids are created only when the source computes std dev.
                        if (source.CalculateStdDev) {
                            MaybeCreateStdDevChannelIds(sc);
                        }

                        if (!targetExistsInAllChannels) {
                            m_viewProperties.Methods.Definitions.Add(sc);
                        }
                    }

                    undoTransaction.Commit();
                }

                // Skips the base fill-down, since the Method column has already been handled
                // above.
                doRegular = false;
            }

            if (doRegular) {
                base.FillDown(header, source, targets);
            }
        }
    }

}
