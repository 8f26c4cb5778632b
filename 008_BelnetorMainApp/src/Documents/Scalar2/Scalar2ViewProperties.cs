/*
 * Backs the property panel of a scalar2 analysis: it holds the analysis's tables, input channels,
 * operations and title components, and turns user edits into document updates. Initialize must run
 * first, because it stores the analysis id and Document that the other members read, builds Helper
 * and starts a property listener. That listener passes each change to the document inside an undo
 * transaction. OnChannelsUpdated reads the latest calculation result and copies its stored
 * properties back onto this object while m_isDoingInternalUpdates is claimed, so the listener and
 * HandleTitleUpdate ignore those writes. The column commands read the input grid's selection
 * through SelectedInputs and expand selected lists into their member channels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Scalar;
using ZallaRen.Analytics.Analyses.Scalar2;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using Scalar2OutputType = ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType;
using MissingInputMode = ZallaRen.AnalyticsProperties.Analyses.MissingInputMode;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Documents.Scalar2
{
    /// <summary>
    /// Extends the stored Scalar2Properties record with view state. The record factory
    /// registrations in the constructor make applied settings produce view-model subclasses for
    /// labels, tables and table channels.
    /// </summary>
    public sealed class Scalar2ViewProperties : Scalar2Properties, IAnalysisViewModel, ICommandTarget
    {
        private readonly IConverter                 m_converter;
        private readonly RoutedCommandHelper        m_routedCommandHelper      = new RoutedCommandHelper();
        private readonly ITitleGeneratorBase        m_titleGeneratorBase;
        /// <summary>
        /// Claimed while this class writes properties itself, so the property listener and
        /// HandleTitleUpdate skip those writes instead of handling them as user edits or
        /// re-entering.
        /// </summary>
        private readonly InProgressFlag             m_isDoingInternalUpdates   = new InProgressFlag();
        private readonly IModalDialogHost           m_modalDialogHost;
        private readonly IResolver                  m_resolver;
        private readonly RecordFactory              m_recordFactory;

        private bool                                m_isInitializedWithData;
        private Guid                                m_analysisId;
        /// <summary>
        /// Channels holds all input channels kept up to date by Helper, and VisibleChannels is the
        /// subset it shows. GetSelectedInputs looks up list members here by AnalysisChannelId with
        /// First, so each member of a selected list has to be present.
        /// </summary>
        public ObservableCollection<Scalar2ChannelViewProperties> Channels { get; } = new ObservableCollection<Scalar2ChannelViewProperties>();
        public ObservableCollection<Scalar2ChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<Scalar2ChannelViewProperties>();

        private ScalarOperationsViewModel               m_operationsViewModel;
        private Scalar2TableViewProperties              m_selectedTable;
        public MultipleSelectionComboBoxItemsProvider<TitleComponent> ScalarTitleComponents { get; } =
            new MultipleSelectionComboBoxItemsProvider<TitleComponent>();
        private string m_addNewListToOutputTip;
        private string m_addNewListToolTip;
        private IList m_selectedInputs;

        public Scalar2ViewProperties(IResolver resolver, RecordFactory recordFactory, IConverter converter, IShowHelpTopic showHelp, Scalar2ViewPropertiesState state, ITitleGeneratorBase titleGeneratorBase, IModalDialogHost modalDialogHost)
        {
            m_resolver = resolver;
            m_recordFactory = recordFactory;
            m_converter    = converter;
            State          = state;
            m_titleGeneratorBase = titleGeneratorBase;
            m_modalDialogHost    = modalDialogHost;
            // A Help command routed to this target opens the help topic. The ICommandTarget
            // members below pass routed commands on to this helper.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("scalar2analysis"));
            AddScalarTableCommand = new DelegateCommand(AddScalarTable);
            DeleteScalarTableCommand = new DelegateCommand<Scalar2TableViewProperties>(DeleteScalarTable);
            AddNewConstantColumnCommand = new DelegateCommand<Scalar2TableViewProperties>(this.ExecuteAddNewConstant,
                this.CanExecuteAddNewConstant);
            AddNewListColumnCommand = new DelegateCommand<Scalar2TableViewProperties>(this.ExecuteAddNewCustomList,
                this.CanExecuteAddNewCustomList);
            AddListToOutputCommand = new DelegateCommand<Scalar2TableViewProperties>(this.AddListToOutputColumn,
                this.CanExecuteAddListToOutput);
            ChannelsDragAndDropHandler = new ChannelDragSource(this);

            // With these registrations, ManuscriptUtilities.ApplyProperties2 in OnChannelsUpdated
            // creates view-model variants that hold a back reference to this object in place of
            // the plain records.
            m_recordFactory.RegisterType<Scalar2Label, Scalar2LabelViewProperties>();
            m_recordFactory.RegisterType<Scalar2TableProperties, Scalar2TableViewProperties>(
                (s, _) => new Scalar2TableViewProperties(this, titleGeneratorBase));
            m_recordFactory.RegisterType<Scalar2TableChannelProperties, Scalar2TableChannelViewProperties>(
                (s, _) => new Scalar2TableChannelViewProperties(this));

            // Subscribes through PropertyChangedEventManager, which holds the handler weakly. Each
            // change of SelectedItems on the title selection runs HandleTitleUpdate.
            PropertyChangedEventManager.AddHandler(ScalarTitleComponents, (o, e) => HandleTitleUpdate(), nameof(MultipleSelectionComboBoxItemsProvider<TitleComponent>.SelectedItems));
        }


        /// <summary>
        /// The input grid's selected items, handed over by the view; the column commands are asked
        /// again whenever they change.
        /// </summary>
        public IList SelectedInputs
        {
            get => m_selectedInputs;
            set
            {
                if (ReferenceEquals(m_selectedInputs, value))
                {
                    return;
                }

                // Only the newly assigned list gets a handler. Every later add or remove
                // re-evaluates the three column commands, and that also refreshes the tool-tip
                // texts set by CanExecuteAddListToOutput.
                m_selectedInputs = value;
                if (value is INotifyCollectionChanged inputs)
                {
                    inputs.CollectionChanged += (_, _) =>
                    {
                        ((DelegateCommand<Scalar2TableViewProperties>)AddNewConstantColumnCommand).RaiseCanExecuteChanged();
                        ((DelegateCommand<Scalar2TableViewProperties>)AddNewListColumnCommand).RaiseCanExecuteChanged();
                        ((DelegateCommand<Scalar2TableViewProperties>)AddListToOutputCommand).RaiseCanExecuteChanged();
                    };
                }
            }
        }

        private bool CanExecuteAddNewConstant(Scalar2TableViewProperties table)
        {
            // Enabled when at least one channel remains after list expansion. A selected list
            // whose calculation result has no entry contributes nothing, so selecting only such a
            // list keeps the command disabled.
            return this.GetSelectedInputs().Any();
        }

        private void ExecuteAddNewConstant(Scalar2TableViewProperties table)
        {
            // Only the first channel of the expanded selection is passed. When a list is selected
            // first, that is the first member of that list.
            table.AddConstant(this.GetSelectedInputs().Select(i => i.AnalysisChannelId).FirstOrDefault());
        }

        private bool CanExecuteAddNewCustomList(Scalar2TableViewProperties table)
        {
            return this.GetSelectedInputs().Any();
        }

        /// <summary>
        /// Unlike the constant column, this passes every expanded channel id in selection order,
        /// with list members placed where their list was selected.
        /// </summary>
        private void ExecuteAddNewCustomList(Scalar2TableViewProperties table)
        {
            // add a custom list column
            table.AddCustomList(this.GetSelectedInputs().Select(i => i.AnalysisChannelId).ToList());
        }

        private void AddListToOutputColumn(Scalar2TableViewProperties table)
        {
            // Takes the ListId of the first selected channel. CanExecuteAddListToOutput enables
            // the command only when exactly one list is selected, and a null ListId adds nothing.
            var listId = this.SelectedInputs?.OfType<Scalar2ChannelViewProperties>().FirstOrDefault()?.ListId;
            if (listId != null)
            {
                table.AddList(listId);
            }
        }

        /// <summary>
        /// Flattens the selection. Plain channels pass through, and a list is replaced by the
        /// channels of its entry in the document's input list result, found by ListId. For example,
        /// selecting channel A and a list holding B and C yields A, B, C. The method is lazy, so
        /// the selection is read when the result is enumerated, and the foreach casts every
        /// selected item to Scalar2ChannelViewProperties.
        /// </summary>
        private IEnumerable<Scalar2ChannelViewProperties> GetSelectedInputs()
        {
            if (this.SelectedInputs == null)
                yield break;

            foreach (Scalar2ChannelViewProperties input in this.SelectedInputs)
            {
                if (input.IsList)
                {
                    ReadOnlyListChannelCalculationResult listResult = this.GetListCalculationResult()
                        ?.ListFromListId(input.ListId);
                    if (listResult != null)
                    {
                        foreach (string id in listResult.ChannelIds)
                        {
                            yield return this.Channels.First(c => c.AnalysisChannelId == id);
                        }
                    }
                }
                else
                {
                    yield return input;
                }
            }
        }

        /// <summary>
        /// Sets both tool tips as a side effect of each evaluation. AddNewListToolTip is cleared
        /// once anything is selected, and AddNewListToOutputTip states why the command is off. Only
        /// a selection of exactly one item that is a list enables it, so two lists or one plain
        /// channel return false.
        /// </summary>
        private bool CanExecuteAddListToOutput(Scalar2TableViewProperties table)
        {
            if (this.SelectedInputs == null)
            {
                this.AddNewListToOutputTip = "Select a list from the inputs";
                this.AddNewListToolTip = "Select a list or series from the inputs";
                return false;
            }

            if (this.SelectedInputs.Count == 0)
            {
                this.AddNewListToolTip = "Select a list or series from the inputs";
            }
            else
            {
                this.AddNewListToolTip = null;
            }

            if (this.SelectedInputs.Count != 1)
            {
                this.AddNewListToOutputTip = "Select one list from the inputs";
                return false;
            }

            if (this.SelectedInputs[0] is Scalar2ChannelViewProperties channel && channel.IsList)
            {
                this.AddNewListToOutputTip = "Add selected list to output.";
                return true;
            }
            else
            {
                this.AddNewListToOutputTip = "Select a list from the inputs";
                return false;
            }
        }

        public string AddNewListToolTip
        {
            get { return this.m_addNewListToolTip; }
            set { UpdateProperty(ref this.m_addNewListToolTip, value); }
        }

        public string AddNewListToOutputTip
        {
            get { return this.m_addNewListToOutputTip; }
            set { this.UpdateProperty(ref this.m_addNewListToOutputTip, value); }
        }

        public static bool ShowOperationLabels => true;

        /// <summary>
        /// Returns null until Initialize sets Document. In that case GetSelectedInputs expands
        /// lists to nothing.
        /// </summary>
        public ReadOnlyListCalculationResult GetListCalculationResult()
        {
            return this.Document?.GetInputListCalculationResult(this.m_analysisId);
        }


        /// <summary>
        /// The choices offered for OutputType, each with a caption and a description for the view.
        /// </summary>
        public static IEnumerable<ValueDescription<Scalar2OutputType>> AvailableOutputTypes { get; } =
            new[]
            {
                new ValueDescription<Scalar2OutputType>(Scalar2OutputType.PerCalculation,
                    "One series per calculation", "Produce one series per calculation and column in the series tables."),
                new ValueDescription<Scalar2OutputType>(Scalar2OutputType.PerInput,
                    "One series per input", "Produce one series with all calculations per input series.")
            };

        public ICommand AddScalarTableCommand { get; }
        public ICommand DeleteScalarTableCommand { get; }
        public ICommand AddNewConstantColumnCommand { get; }
        public ICommand AddNewListColumnCommand { get; }
        public ICommand AddListToOutputCommand { get; }
        public Scalar2TableViewProperties SelectedTable
        {
            get { return m_selectedTable; }
            set
            {
                // The used marks are recomputed after every assignment, even when the same table
                // is assigned again.
                UpdateProperty(ref m_selectedTable, value);
                this.CheckUsedIds();
            }
        }

        /// <summary>
        /// Flags each input channel that the selected table uses, matching either its own channel
        /// id or its list id, so a list entry counts as used when the table refers to the list.
        /// With no selected table, every channel is cleared.
        /// </summary>
        private void CheckUsedIds()
        {
            var used = this.SelectedTable?.GetUsedIds() ?? new HashSet<string>();
            foreach (Scalar2ChannelViewProperties c in this.Channels)
            {
                c.IsUsed = used.Contains(c.AnalysisChannelId) ||
                           used.Contains(c.ListId);
            }
        }

        private void AddScalarTable()
        {
            // Each new table gets a fresh channel id from Manuscript. Selecting it makes it the
            // edited table and refreshes the used marks.
            var newTable = new Scalar2TableViewProperties(this, this.m_titleGeneratorBase)
                {ChannelId = Manuscript.CreateChannelId()};
            TableProperties.Items.Add(newTable);
            SelectedTable = newTable;
        }

        private void DeleteScalarTable(Scalar2TableViewProperties table)
        {
            // The removal and any replacement table are committed together as one undo step titled
            // Delete table.
            using var transaction = new ManuscriptViewModelUndoTransaction(Document, "Delete table");
            TableProperties.Items.Remove(table);
            if (!TableProperties.Items.Any()) // just to keep there at least one table
            {
                AddScalarTable();
            }
            transaction.Commit();
        }

        /// <summary>
        /// Sets the analysis id and Document that every other member reads, then builds Helper over
        /// the channel collections with OnChannelsUpdated as its update callback. It then
        /// subscribes the change listener and runs a first update so the panel shows the current
        /// result.
        /// </summary>
        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId    = analysisId;
            this.Document   = document;

            Helper = new AnalysisViewHelperInstance<Scalar2ChannelViewProperties>(this.Document, this.m_converter,
                this.m_recordFactory, this.Channels, this.VisibleChannels, this.m_analysisId, 
                () => new Scalar2ChannelViewProperties(), this.OnChannelsUpdated);

            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
            {
                // Writes made by this class itself are not user edits, so they are skipped here.
                // This also stops the listener's own writes below from coming back through it.
                if (this.m_isDoingInternalUpdates.IsClaimed)
                {
                    return;
                }

                IUndoTransaction transaction;
                using (this.m_isDoingInternalUpdates.Claim())
                {
                    // Asks the document for an undo transaction covering this change. The claim
                    // keeps any property cleared by that call from coming back through this
                    // listener. The transaction may be null, which is why Commit is called with
                    // the null-conditional operator.
                    transaction = this.Document.MaybeClearSourcePropertyFor(this.AnalysisId,
                        path, source, propertyName);
                }

                using (transaction)
                {
                    // Sort source is exclusive within a table: turning it on for one channel turns
                    // it off for the table's other channels, with itemsInPath[2] taken as the
                    // owning table. Turning it off changes no other channel, so a table can end up
                    // with no sort source.
                    if (propertyName == nameof(Scalar2TableChannelProperties.IsSortSource) &&
                        (source is Scalar2TableChannelProperties channelChanged))
                    {
                        using (this.m_isDoingInternalUpdates.Claim())
                        {
                            if (channelChanged.IsSortSource)
                            {
                                foreach (Scalar2TableChannelProperties c in ((Scalar2TableProperties)itemsInPath[2])
                                             .Channels.Items.Except(channelChanged.Yield()))
                                    c.IsSortSource = false;
                            }

                            // Reports the whole properties object with a description rather than a
                            // single property path, because several channels may have changed.
                            this.Document.PropertiesChanged(this.m_analysisId, this, null,
                                "Changed sort source.", this.Helper.VariableLookup);
                            transaction?.Commit();
                            return;
                        }
                    }

                    // Exclude is reset to Error whenever the output type becomes PerInput, which
                    // offers only Error and Missing. Switching back to PerCalculation does not
                    // restore the old mode.
                    if (propertyName == nameof(OutputType) && this.OutputType == Scalar2OutputType.PerInput)
                    {
                        using (this.m_isDoingInternalUpdates.Claim())
                        {
                            // Output type has changed, there may be some missing input modes that are no longer valid
                            // if so reset them.
                            foreach (Scalar2TableProperties table in this.TableProperties.Items)
                            {
                                if(table.SelectedMissingInputMode == MissingInputMode.Exclude)
                                    table.SelectedMissingInputMode = MissingInputMode.Error;
                            }

                            // A full update, because several tables may have had their missing
                            // input mode reset.
                            this.Document.PropertiesChanged(this.m_analysisId, this, null,
                                "Changed output type.", this.Helper.VariableLookup);
                            transaction?.Commit();
                            return;
                        }
                    }

                    // When the first item in the path has NeedsSaveAll set, the whole properties
                    // object is saved. Otherwise only the changed property path is reported.
                    var needsOutputMigration = itemsInPath.FirstOrDefault() is Scalar2ViewProperties { NeedsSaveAll: true };
                    if (needsOutputMigration)
                        // full save needed, these properties change schema
                        this.Document.PropertiesChanged(this.m_analysisId, this, null, string.Empty, this.Helper.VariableLookup);
                    else
                        this.Document.PropertiesChanged(
                            this.m_analysisId,
                            path,
                            itemsInPath,
                            source,
                            propertyName,
                            null,
                            this.Helper.VariableLookup);
                    transaction?.Commit();
                }
            });
            this.IsInitializedWithData = true;

            this.OnChannelsUpdated();
        }

        /// <summary>
        /// Does nothing until the document holds a result with scalar2 internal settings. Otherwise
        /// it copies the stored properties onto this object under the internal-update claim, so
        /// none of it counts as a user edit. It then refreshes table channels, channel meta
        /// attributes, operations, title components, the selected table and the used marks, in that
        /// order.
        /// </summary>
        private void OnChannelsUpdated()
        {
            var fullResult = this.Document.GetCalculationResult(this.m_analysisId);
            if (!(fullResult?.InternalSettings is InternalScalar2Settings settings))
                return;

            using (this.m_isDoingInternalUpdates.Claim())
            {
                // Overwrites this object's record properties with the calculated settings. Because
                // of the factory registrations, any tables created here are view-model tables.
                ManuscriptUtilities.ApplyProperties2(settings.Properties, this, this.m_recordFactory);

                // There seems to always be at least one table
                if (!TableProperties.Items.Any())
                    AddScalarTable();

                foreach (Scalar2TableViewProperties c in TableProperties.Items)
                {
                    c.UpdateChannels();
                }

                // List entries are skipped, and only plain channels get their meta attributes
                // looked up in the internal channel settings.
                foreach (Scalar2ChannelViewProperties c in this.Channels.Where(c => !c.IsList))
                {
                    c.MetaAttributes = fullResult.FindInternalChannelSettings(c.AnalysisChannelId)?.MetaAttributes;
                }

                // Resolved on the first update that reaches this point and reused afterwards, with
                // later updates only refreshing its collection. Operation order can be changed
                // only for PerInput output.
                if (OperationsViewModel == null)
                    OperationsViewModel = m_resolver.Resolve<ScalarOperationsViewModel>(this, Document, m_analysisId, Operations);
                OperationsViewModel.UpdateOperationsCollection(Operations, this.CanChangeOperationOrder());

                ScalarViewHelpers.UpdateCommonTitleComponents(settings.CommonTitleComponents, TitleComponents, ScalarTitleComponents);

                // Keeps the user's table selection across updates, and falls back to the first
                // table only when nothing is selected.
                if (SelectedTable == null)
                    SelectedTable = (Scalar2TableViewProperties) TableProperties.Items.FirstOrDefault();

                this.CheckUsedIds();
            }
        }

        private bool CanChangeOperationOrder()
        {
            return this.OutputType == Scalar2OutputType.PerInput;
        }

        public ScalarOperationsViewModel OperationsViewModel
        {
            get { return m_operationsViewModel; }
            set { UpdateProperty(ref m_operationsViewModel, value); }
        }

        /// <summary>
        /// Mirrors the selected title components into the TitleComponents record within one undo
        /// step, and is skipped during internal updates such as OnChannelsUpdated. Clearing every
        /// item counts as selecting them all, so each item is included again and added. A
        /// channel-description component matches any channel-description entry whatever its Id, so
        /// a new one is added only when the record has none.
        /// </summary>
        private void HandleTitleUpdate()
        {
            if (this.m_isDoingInternalUpdates.IsClaimed)
            {
                return;
            }

            using var transaction = new ManuscriptViewModelUndoTransaction(Document, "Toggle label attribute");
            var titleComponentRecord = TitleComponents.TitleComponents;
            bool allSelected = ScalarTitleComponents.Items.All(i => !i.IsIncluded);

            foreach (var item in ScalarTitleComponents.Items)
            {
                if (allSelected)
                {
                    // unselected all items is selected all items
                    item.IsIncluded = true;
                }

                TitleComponent component = item.Value;
                var match = titleComponentRecord.FirstOrDefault(a => a.Id == component.Id ||
                       (a.IsChannelDescription && component.IsChannelDescription));
                if (item.IsIncluded && match == null)
                {
                    titleComponentRecord.Add(
                        new ScalarTitleComponent { Id = component.Id, IsChannelDescription = component.IsChannelDescription });
                }
                else if (!item.IsIncluded && match != null)
                {
                    titleComponentRecord.Remove(match);
                }
            }
            transaction.Commit();
        }

        #region Implementation of IAnalysisViewModel

        /// <summary>
        /// Calculation never marks this panel busy, and Capabilities reports none.
        /// </summary>
        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value); }
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        #endregion

        public Scalar2ViewPropertiesState State { get; }
        public IDropSource ChannelsDragAndDropHandler { get; }

        /// <summary>
        /// Builds the drag data for the channel list. It bundles the dragged channel with the whole
        /// current selection, casting every selected item to Scalar2ChannelViewProperties.
        /// </summary>
        private sealed class ChannelDragSource : IDropSource
        {
            private readonly Scalar2ViewProperties m_properties;

            public ChannelDragSource(Scalar2ViewProperties properties)
            {
                this.m_properties = properties;
            }

            #region Implementation of IDropSource

            public IDataObject CreateDataObject(object draggedItem)
            {
                // Items that are not channels produce no data object, so nothing is dragged.
                if (!(draggedItem is Scalar2ChannelViewProperties selection))
                    return null;

                return new DataObject(new Scalar2DraggedSelection(
                    selection, this.m_properties.SelectedInputs.Cast<Scalar2ChannelViewProperties>().ToList()));
            }
            #endregion
        }


        #region Implementation of ICommandTarget

        /// <summary>
        /// Routed command handling goes to the helper, which holds the Help handler registered in
        /// the constructor.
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

        #endregion
        
        public IManuscriptDataViewModel Document { get; private set; }

        /// <summary>
        /// Initialize writes the field directly rather than going through this private setter.
        /// </summary>
        public Guid AnalysisId
        {
            get { return this.m_analysisId; }
            private set { this.m_analysisId = value; }
        }

        /// <summary>
        /// Created in Initialize. Its VariableLookup is passed with every document update made by
        /// the listener.
        /// </summary>
        public AnalysisViewHelperInstance<Scalar2ChannelViewProperties> Helper { get; private set; }
    }
}
