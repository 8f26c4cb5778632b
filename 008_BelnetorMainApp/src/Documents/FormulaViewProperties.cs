/*
 * Backs the formula analysis editor by keeping its grid rows of expression channels and input
 * aliases in step with the document's calculation result, and by running the single-expression
 * editor, duplicate, custom copy, paste and delete. IAnalysisViewModel.Initialize must run first:
 * it stores the document and analysis id, subscribes to document changes and installs a property
 * listener that reports user edits back to the document. It then runs UpdateFromCalculationResult,
 * which reconciles Channels and the aliases against the result and rebuilds the function list,
 * parse context and tooltip provider. Both that sync and the bulk edits claim
 * m_isDoingInternalUpdates so the listener stays silent, and bulk edits then send one
 * PropertiesChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Formula;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Formula;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.CommonDialogs;
using ZallaRen.WpfClient.Modules.FormulaLanguage;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism;
using Prism.Commands;
using Prism.Events;
using Telerik.Windows;
using Telerik.Windows.Controls;

// ReSharper disable InconsistentlySynchronizedField
namespace Belnetor.MainApp.Documents
{
    public sealed partial class FormulaViewProperties : FormulaProperties, IAnalysisViewModel, INotifySave, IActiveAware, ICommandBarSource, ICommandTarget
    {
        #region Private fields

        private readonly ILogger m_logger;
        private readonly IConverter m_converter;
        private readonly RecordFactory m_recordFactory;
        private readonly IErrorSink m_errorSink;
        private readonly IUsageCounter m_usageCounter;
        private readonly Lazy<ICommonDialogController> m_dialogController;
        private readonly IResetManager m_resetManager;
        /// <summary>
        /// Set by Initialize together with m_document; every document call passes it so the
        /// document can address this analysis.
        /// </summary>
        private Guid m_analysisId;
        /// <summary>
        /// Stays null until Initialize, so commands that reach the document need Initialize to have
        /// run; GetListInfo alone tolerates null.
        /// </summary>
        private IManuscriptDataViewModel m_document;
        private bool m_isInitializedWithData;
        private string m_aliasCommonDescription;
        private string m_commonDescription;
        private ICollection<FormulaLanguageEditorFunction> m_formulaFunctions;
        private bool m_isUsingMissingFunctions;
        private bool m_isEditingSingleExpression;
        private string m_singleExpression;
        private bool m_isActive;
        /// <summary>
        /// Channel whose expression is open in the single-expression editor; null means ending the
        /// edit creates a new channel when the text is non-empty.
        /// </summary>
        private FormulaChannelViewProperties m_currentSingleExpressionEditChannel;
        private FormulaChannelViewProperties m_currentExpression;
        /// <summary>
        /// Last current grid cell, reported through SeriesListCellChangedCommand;
        /// ExecuteBeginExpressionEdit checks its column to send Description-column edits to the
        /// description dialog instead of the editor.
        /// </summary>
        private GridViewCellInfo m_currentCell;
        /// <summary>
        /// Taken from each calculation result; HandleRefreshFormulas does nothing until the first
        /// result has set it.
        /// </summary>
        private IFunctionProvider m_functionProvider;
        private readonly FormulaCommandBar m_commandBar = new FormulaCommandBar();
        /// <summary>
        /// While claimed, the listener installed by Initialize ignores property changes, so sync
        /// and bulk edits are not reported to the document once per property.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        /// <summary>
        /// The ICommandTarget members forward to this helper; the constructor registers only Help
        /// on it.
        /// </summary>
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private bool m_hasLists;

        #endregion      

        #region Constructor

        /// <summary>
        /// Stores dependencies and creates commands only; no data is shown until
        /// IAnalysisViewModel.Initialize supplies the document and triggers the first sync.
        /// </summary>
        public FormulaViewProperties(
            ILogger logger,
            IConverter converter,
            FormulaViewPropertiesState state,
            RecordFactory recordFactory,
            IFormulaCodeEditorLanguage codeEditorLanguage,
            IErrorSink errorSink,
            IEventAggregator eventAggregator,
            IUsageCounter usageCounter,
            IClipboardAccessor clipboardAccessor,
            Lazy<ICommonDialogController> dialogController,
            IShowHelpTopic showHelp,
            IResetManager resetManager)
        {
            m_resetManager = resetManager;
            m_logger = logger;
            m_converter = converter;
            m_recordFactory = recordFactory;
            Language = codeEditorLanguage;
            m_errorSink = errorSink;
            m_usageCounter = usageCounter;
            ClipboardAccessor = clipboardAccessor;
            m_dialogController = dialogController;

            State = state;
            Channels = new ObservableCollection<FormulaChannelViewProperties>();

            // Help requests routed to this target open the "formulaanalysis" help topic.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, _ => showHelp.Show("formulaanalysis"));

            UnlockSeriesListCommand = new DelegateCommand<object>(ExecuteUnlockSeriesList);
            // Only begin-edit and duplicate have can-execute checks, both disabled while
            // IsUsingMissingFunctions is true; the other commands are always enabled.
            BeginExpressionEditCommand = new DelegateCommand<object>(ExecuteBeginExpressionEdit, CanExecuteBeginExpressionEdit);
            EndExpressionEditCommand = new DelegateCommand<object>(ExecuteEndExpressionEdit);
            CancelExpressionEditCommand = new DelegateCommand<object>(ExecuteCancelExpressionEdit);
            InsertAliasCommand = new DelegateCommand<FormulaSeriesAliasProperties>(ExecuteInsertAlias);
            CustomPasteAliasCommand = new DelegateCommand<object>(ExecuteCustomPasteAlias);
            CustomCopyCommand = new DelegateCommand<object>(ExecuteCustomCopy);
            CustomPasteCommand = new DelegateCommand<CustomCopyEventArgs>(ExecuteCustomPaste);
            CustomDeleteCommand = new DelegateCommand<object>(ExecuteCustomDelete);
            SeriesListCellChangedCommand = new DelegateCommand<GridViewCurrentCellInfoChangedEventArgs>(ExecuteSeriesListCellChanged);
            DuplicateExpressionCommand = new DelegateCommand<object>(ExecuteDuplicateExpression, CanExecuteDuplicateExpression);
            RefreshFormulasCommand = new DelegateCommand<object>(HandleRefreshFormulas);

            // Later code casts every alias in FormulaAlias.Aliases to
            // FormulaSeriesAliasViewProperties, so the factory must map the alias record type to
            // that view type.
            m_recordFactory.RegisterType<FormulaSeriesAliasProperties, FormulaSeriesAliasViewProperties>();
            // Wires each channel the factory creates with the same two links that code here sets
            // by hand on channels created with new; m_document is read at call time, so it is null
            // for channels created before Initialize.
            m_recordFactory.RegisterCreatedCallback<FormulaChannelViewProperties>(p =>
            {
                p.Manuscript = m_document;
                p.FormulaViewProperties = this;
            });

            // Switching activity commits any open single-expression edit; ExecuteEndExpressionEdit
            // returns at once when nothing is being edited.
            eventAggregator.GetEvent<ActivityChangedEvent>().Subscribe(HandleActivityChanged);
        }
        #endregion

        /// <summary>
        /// Null before Initialize; the result feeds AnalysisViewHelper.NestedChannels when
        /// VisibleAliases is rebuilt.
        /// </summary>
        private ReadOnlyListCalculationResult GetListInfo()
        {
            return m_document?.GetInputListCalculationResult(m_analysisId);
        }

        public ICommand RefreshFormulasCommand { get; }

        /// <summary>
        /// Does nothing until a calculation result has supplied m_functionProvider; after that it
        /// asks the reset manager to signal that formula functions changed.
        /// </summary>
        private void HandleRefreshFormulas(object obj)
        {
            if (m_functionProvider == null)
                return;
            m_resetManager.TriggerFormulaFunctionsChanged();
        }

        /// <summary>
        /// Enabled only when no missing functions are in use and the argument is a non-empty
        /// sequence: one selected row gives true, while an empty selection or a single non-sequence
        /// object gives false.
        /// </summary>
        private bool CanExecuteDuplicateExpression(object arg)
        {
            return
                !IsUsingMissingFunctions &&
                (arg is IEnumerable<object> enumerable) &&
                enumerable.Any();
        }

        /// <summary>
        /// Copies each selected channel by storing its values into an AnalysisChannelProperties
        /// that has a fresh channel id, then loading them into a new row. Ordering by
        /// AnalysisChannelId keeps the copies in id order, non-channel items are skipped, and all
        /// additions form one undo step.
        /// </summary>
        private void ExecuteDuplicateExpression(object obj)
        {
            if (!(obj is IEnumerable<object> set))
                return;
            using var undoTransaction = new ManuscriptViewModelUndoTransaction(m_document, "Duplicate expressions");
            foreach (var channel in set.OfType<FormulaChannelViewProperties>().OrderBy(x => x.AnalysisChannelId))
            {
                var channelProperties = new AnalysisChannelProperties(Manuscript.CreateChannelId());
                channelProperties.StoreRecord(channel, m_converter);
                var newChannel = new FormulaChannelViewProperties();
                channelProperties.LoadRecord(newChannel, m_converter, m_recordFactory);
                // The copy takes the id of the new properties object, never the source channel's
                // id, so the two rows stay distinct.
                newChannel.AnalysisChannelId = channelProperties.Id;
                // The row was made with new rather than through m_recordFactory, so the factory's
                // created callback never ran and the links are set here.
                newChannel.Manuscript = m_document;
                newChannel.FormulaViewProperties = this;
                Channels.Add(newChannel);
            }

            undoTransaction.Commit();
        }

        private void ExecuteSeriesListCellChanged(GridViewCurrentCellInfoChangedEventArgs args)
        {
            // Only remembered here; ExecuteBeginExpressionEdit reads it later.
            m_currentCell = args.NewCellInfo;
        }

        private void HandleActivityChanged(ActivityChangedEventPayload obj)
        {
            // The payload is ignored; every activity change ends the edit.
            ExecuteEndExpressionEdit(null);
        }

        #region Properties

        public ICommand UnlockSeriesListCommand { get; }
        public ICommand BeginExpressionEditCommand { get; }
        public ICommand EndExpressionEditCommand { get; }
        public ICommand CancelExpressionEditCommand { get; }
        public ICommand InsertAliasCommand { get; }
        public ICommand CustomPasteAliasCommand { get; }
        public ICommand CustomCopyCommand { get; }
        public ICommand CustomPasteCommand { get; }
        public ICommand CustomDeleteCommand { get; }
        public ICommand SeriesListCellChangedCommand { get; }
        public ICommand DuplicateExpressionCommand { get; }

        /// <summary>
        /// Grid rows for the expressions: reconciled with the calculation result by
        /// UpdateFromCalculationResult and edited directly by paste, delete, duplicate, alias
        /// insertion and ending an edit.
        /// </summary>
        [ManuscriptChannelsProperty] public ObservableCollection<FormulaChannelViewProperties> Channels { get; }

        /// <summary>
        /// Rebuilt by AnalysisViewHelper.NestedChannels from the alias list and the input list
        /// info; HasLists is derived from it.
        /// </summary>
        public ObservableCollection<FormulaSeriesAliasViewProperties> VisibleAliases { get; } = new ObservableCollection<FormulaSeriesAliasViewProperties>();

        /// <summary>
        /// Each read builds a new view over Channels; its factory makes rows already linked to the
        /// document and this view model but without a channel id, which the Initialize listener
        /// assigns on the next reported change.
        /// </summary>
        public BelnetorCollectionView<FormulaChannelViewProperties> ChannelsView => new BelnetorCollectionView<FormulaChannelViewProperties>(Channels, () => new FormulaChannelViewProperties { Manuscript = m_document, FormulaViewProperties = this });

        public FormulaViewPropertiesState State { get; }

        public IFormulaCodeEditorLanguage Language { get; }

        public string AliasCommonDescription
        {
            get => m_aliasCommonDescription;
            set => UpdateProperty(ref m_aliasCommonDescription, value, nameof(AliasCommonDescription));
        }

        public string CommonDescription
        {
            get => m_commonDescription;
            set => UpdateProperty(ref m_commonDescription, value, nameof(CommonDescription));
        }

        /// <summary>
        /// The setter compares by reference, so the fresh list built on each sync always raises a
        /// change.
        /// </summary>
        public ICollection<FormulaLanguageEditorFunction> FormulaFunctions
        {
            get => m_formulaFunctions;
            private set
            {
                if (m_formulaFunctions == value)
                    return;
                m_formulaFunctions = value;
                OnPropertyChanged(nameof(FormulaFunctions));
            }
        }

        /// <summary>
        /// CommunityToolkit generates the AvailableSeries property from this field; keys are "var:"
        /// plus a variable name, and each value pairs the variable flag with its description.
        /// </summary>
        [ObservableProperty]
        private IDictionary<string, (bool IsVariable, AsyncBindableString Description)> m_availableSeries;

        public bool IsUsingMissingFunctions
        {
            get => m_isUsingMissingFunctions;
            private set => UpdateProperty(ref m_isUsingMissingFunctions, value, nameof(IsUsingMissingFunctions));
        }

        /// <summary>
        /// The raw value is stored as given, but the command bar never receives the grid's new-item
        /// placeholder row; it gets null instead.
        /// </summary>
        public FormulaChannelViewProperties CurrentExpression
        {
            get => m_currentExpression;
            set
            {
                m_currentExpression = value;

                if ((value != null) && value.IsNewItem)
                    value = null;

                // Clearing first turns a reassignment of the same channel into two distinct
                // assignments on the command bar, which the edit-ending methods rely on when they
                // assign CurrentExpression to itself.
                m_commandBar.Channel = null;
                m_commandBar.Channel = value;
            }
        }

        /// <summary>
        /// Set from the view; ExecuteCustomPasteAlias uses its first item to choose the alias where
        /// pasting starts.
        /// </summary>
        public IList<GridViewCellInfo> SelectedAliases { get; set; }

        public bool IsEditingSingleExpression
        {
            get => m_isEditingSingleExpression;
            private set => UpdateProperty(ref m_isEditingSingleExpression, value, nameof(IsEditingSingleExpression));
        }

        public string SingleExpression
        {
            get => m_singleExpression;
            set => UpdateProperty(ref m_singleExpression, value, nameof(SingleExpression));
        }

        public bool HasLists
        {
            get => m_hasLists;
            private set => UpdateProperty(ref m_hasLists, value, nameof(HasLists));
        }

        /// <summary>
        /// Losing activity while the single-expression editor is open commits the edit; an equal
        /// value returns early and changes nothing.
        /// </summary>
        public bool IsActive
        {
            get => m_isActive;
            set
            {
                if (m_isActive == value)
                    return;
                m_isActive = value;

                if (IsEditingSingleExpression && !value)
                    ExecuteEndExpressionEdit(null);
            }
        }

        /// <summary>
        /// Subscriptions are discarded and the event is never raised.
        /// </summary>
        event EventHandler IActiveAware.IsActiveChanged
        {
            add { }
            remove { }
        }

        #endregion

        #region Implementation of INotifySave

        public void BeforeSave()
        {
        }
        #endregion

        #region Implementation of ICommandBarSource

        /// <summary>
        /// Always a one-element array holding the same command bar instance.
        /// </summary>
        public IReadOnlyList<ICommandBar> CommandBars => new[] { m_commandBar };

        #endregion

        #region Private methods

        private bool CanExecuteBeginExpressionEdit(object arg)
        {
            return !IsUsingMissingFunctions;
        }

        /// <summary>
        /// Returns if an edit is already open. When the current cell is in the Description column
        /// it opens the description dialog for the passed channel, or CurrentExpression when none
        /// is passed. Grid event arguments stop there, and otherwise the channel's expression is
        /// loaded into the editor; a null channel starts a new expression with empty text.
        /// </summary>
        private void ExecuteBeginExpressionEdit(object obj)
        {
            if (IsEditingSingleExpression)
                return;
            FormulaChannelViewProperties channel = obj as FormulaChannelViewProperties;
            if (m_logger.IsDebugEnabled)
            {
                m_logger.LogDebug($"ExecuteBeginExpressionEdit '{(channel == null ? "<new expression>" : channel.SeriesExpression)}'.");
            }

            if ((m_currentCell != null) && (m_currentCell.Column.UniqueName == nameof(FormulaChannelViewProperties.Description)))
            {
                if (channel == null)
                    channel = CurrentExpression;
                EditCustomDescription(channel);
                return;
            }

            // Event arguments rather than a channel arrive here from grid events; such calls can
            // only open the description dialog above, never the expression editor.
            if (obj is RadRoutedEventArgs)
                return;

            SingleExpression = channel?.SeriesExpression ?? string.Empty;
            m_currentSingleExpressionEditChannel = channel;

            IsEditingSingleExpression = true;
            m_usageCounter.Increment("MainApp.AnalyticsActivity.FormulaEditor.Edit");
        }

        /// <summary>
        /// Ignores null and the placeholder row. The dialog is prefilled with the description
        /// flattened to one line: "a\r\nb" becomes "a b", because "\r\n" is replaced before "\n",
        /// so a CRLF pair yields one space, not two. A null result leaves the channel untouched;
        /// any string, even empty, becomes the custom description and sets Custom mode in one undo
        /// step.
        /// </summary>
        public void EditCustomDescription(FormulaChannelViewProperties channel)
        {
            if ((channel == null) || channel.IsNewItem)
                return;

            m_usageCounter.Increment("MainApp.AnalyticsActivity.Formula.EditDescription");
            var description = m_dialogController.Value.ShowTextDialog("Custom description", "Enter new custom description", "customdescriptiondialog", (channel.Description ?? string.Empty).Replace("\r\n", " ").Replace("\n", " "));
            if (description != null)
            {
                using var undoTransaction = new ManuscriptViewModelUndoTransaction(m_document, "Edit description");
                channel.CustomDescription = description;
                channel.ExpressionDescriptionMode = ExpressionDescriptionMode.Custom;
                undoTransaction.Commit();
            }
        }

        /// <summary>
        /// Writes the text to the edited channel when there is one; otherwise non-empty text
        /// becomes a new channel with a fresh id, and empty text is dropped. The editor state is
        /// then reset and CurrentExpression is reassigned so the command bar picks it up again.
        /// </summary>
        private void ExecuteEndExpressionEdit(object obj)
        {
            if (!IsEditingSingleExpression)
                return;

            m_logger.LogDebug("ExecuteEndExpressionEdit");

            // The placeholder row counts as the target only while the grid holds it in edit;
            // otherwise the text goes to a new channel.
            if ((m_currentSingleExpressionEditChannel != null) && (!m_currentSingleExpressionEditChannel.IsNewItem || m_currentSingleExpressionEditChannel.IsBeingEdited))
                m_currentSingleExpressionEditChannel.SeriesExpression = SingleExpression;
            else if (!string.IsNullOrEmpty(SingleExpression))
            {
                var channel = new FormulaChannelViewProperties { AnalysisChannelId = Manuscript.CreateChannelId(), SeriesExpression = SingleExpression , Manuscript = m_document, FormulaViewProperties = this};
                Channels.Add(channel);
            }

            m_currentSingleExpressionEditChannel = null;
            SingleExpression = string.Empty;
            IsEditingSingleExpression = false;
            CurrentExpression = CurrentExpression;
        }

        /// <summary>
        /// Unlike ending an edit, nothing is written to any channel, and it runs even when no edit
        /// is open.
        /// </summary>
        private void ExecuteCancelExpressionEdit(object obj)
        {
            m_logger.LogDebug("ExecuteCancelExpressionEdit");
            m_currentSingleExpressionEditChannel = null;
            IsEditingSingleExpression = false;
            SingleExpression = string.Empty;
            CurrentExpression = CurrentExpression;
        }

        private void ExecuteUnlockSeriesList(object obj)
        {
            m_document.UnlockMissingFunctions();
        }

        /// <summary>
        /// Blank aliases are ignored and the alias is quoted with Identifier.Quote. While editing,
        /// the quoted text replaces the editor selection with the caret after it: for a 5-character
        /// quoted text the selection starts at offset 5 with length 0. Otherwise a new channel is
        /// added whose whole expression is the alias.
        /// </summary>
        private void ExecuteInsertAlias(FormulaSeriesAliasProperties obj)
        {
            if (string.IsNullOrWhiteSpace(obj?.Alias))
                return;

            string insertedContent = Identifier.Quote(obj.Alias);

            if (IsEditingSingleExpression)
            {
                if (m_logger.IsDebugEnabled)
                {
                    m_logger.LogDebug($"ExecuteInsertAlias '{obj.Alias}'.");
                }
                ReplaceSelectionInExpressionEditor(insertedContent, insertedContent.Length, 0);
                m_usageCounter.Increment("MainApp.AnalyticsActivity.Formula.InsertAlias");
            }
            else
            {
                var channel = new FormulaChannelViewProperties { AnalysisChannelId = Manuscript.CreateChannelId(), SeriesExpression = insertedContent, Manuscript = m_document, FormulaViewProperties = this};
                Channels.Add(channel);
            }
        }

        /// <summary>
        /// Replaces the default paste, which is cancelled: non-null clipboard expressions rename
        /// existing aliases in id order, starting at the first selected alias or at index 0, and
        /// descriptions are ignored. No alias is ever added. With 4 aliases, the third selected and
        /// 3 expressions, indexes 2 and 3 get renamed and the third expression is dropped.
        /// </summary>
        private void ExecuteCustomPasteAlias(object obj)
        {
            if (!(obj is CancelRoutedEventArgs args))
                return;
            args.Cancel = true;

            var expressions = ExpressionCopyHelper.GetExpressions(ClipboardAccessor, false, false);

            if (!expressions.Any())
                return;

            var aliases = FormulaAlias.Aliases.OrderBy(a => a.AnalysisChannelId).ToList();

            int firstEditableIndex = SelectedAliases
                .FirstOrDefault()?.Item is FormulaSeriesAliasProperties selectedAlias
                ? aliases.IndexOf(selectedAlias) : 0;

            // The renames are not reported one by one; the single PropertiesChanged below reports
            // them as one "Paste".
            using var editOperations = m_isDoingInternalUpdates.Claim();
            foreach (var (Expression, Description, _) in expressions.Where(v => v.Expression != null))
            {
                if (firstEditableIndex >= aliases.Count)
                    break;

                aliases[firstEditableIndex++].Alias = Expression;
            }

            m_document.PropertiesChanged(m_analysisId, this, nameof(FormulaAlias), "Paste");
        }

        private void ExecuteCustomCopy(object obj)
        {
            if (!(obj is CustomCopyEventArgs args))
                return;

            // Puts the selected rows' description, expression and description mode on the
            // clipboard through the helper, which reports problems to m_errorSink.
            ExpressionCopyHelper.SetExpressions<FormulaChannelViewProperties>(args, m_errorSink, r => r.Description, r => r.SeriesExpression, r => r.ExpressionDescriptionMode);
        }

        /// <summary>
        /// The default paste is cancelled. Pasting starts at the lowest selected row in id order,
        /// not counting the placeholder; if only the placeholder or nothing matches, pasteIndex is
        /// -1 and every entry is appended as a new channel. With 3 channels, row 1 selected and 4
        /// entries, rows 1 and 2 are overwritten and 2 channels are added.
        /// </summary>
        private void ExecuteCustomPaste(CustomCopyEventArgs args)
        {
            args.Cancel = true;
            var expressions = ExpressionCopyHelper.GetExpressions(ClipboardAccessor, false, ExpressionCopyHelper.IsOnlyDescriptionColumnSelected(args, nameof(FormulaChannelViewProperties.Description)));

            if (expressions.Count == 0)
                return;

            List<FormulaChannelViewProperties> channels = Channels.Where(c => !c.IsNewItem).OrderBy(c => c.AnalysisChannelId).ToList();

            int? minRowIndex = null, minColumnIndex = null;
            foreach (var cellInfo in args.Selection)
            {
                var channel = (FormulaChannelViewProperties)cellInfo.Item;
                var rowIndex = channels.IndexOf(channel);
                if (rowIndex >= 0)
                    minRowIndex = minRowIndex == null ? rowIndex : Math.Min(rowIndex, minRowIndex.Value);
                minColumnIndex = minColumnIndex == null ? cellInfo.Column.DisplayIndex : Math.Min(cellInfo.Column.DisplayIndex, minColumnIndex.Value);
            }

            using var editOperations = m_isDoingInternalUpdates.Claim();
            var pasteIndex = minRowIndex ?? -1;
            foreach (var (expressionText, description, wasDescriptionAutoGenerated) in expressions)
            {
                // Empty entries are skipped without advancing pasteIndex, so the next entry goes
                // to the same row.
                if (expressionText == null && description == null)
                    continue;

                FormulaChannelViewProperties channel;

                if (pasteIndex < 0 || pasteIndex >= channels.Count)
                {
                    channel = new FormulaChannelViewProperties { AnalysisChannelId = Manuscript.CreateChannelId(), Manuscript = m_document, FormulaViewProperties = this};
                    Channels.Add(channel);
                }
                else
                    channel = channels[pasteIndex++];

                if (expressionText != null)
                    channel.SeriesExpression = expressionText;

                if (description != null)
                {
                    if (wasDescriptionAutoGenerated)
                        channel.ExpressionDescriptionMode = ExpressionDescriptionMode.Auto;
                    else
                    {
                        channel.CustomDescription = description;
                        channel.ExpressionDescriptionMode = ExpressionDescriptionMode.Custom;
                    }
                }
            }

            m_document.PropertiesChanged(m_analysisId, this, nameof(Channels), "Paste");
        }

        /// <summary>
        /// Cancels the default delete. The placeholder row is excluded and Distinct merges several
        /// selected cells of one row into one entry. Pending edits are cancelled before removal,
        /// and one "Delete" change is reported for the whole batch.
        /// </summary>
        private void ExecuteCustomDelete(object obj)
        {
            if (!(obj is CustomCopyEventArgs args))
                return;
            args.Cancel = true;

            var mutatedNonNewRows = args.Selection.Select(i => i.Item).OfType<FormulaChannelViewProperties>().Where(r => !r.IsNewItem).Distinct().ToList();

            mutatedNonNewRows.ForEach(row => row.CancelAllEdits());

            using var editOperations = m_isDoingInternalUpdates.Claim();

            foreach (var row in mutatedNonNewRows)
                Channels.Remove(row);

            m_document.PropertiesChanged(m_analysisId, this, nameof(Channels), "Delete");
        }
        public IClipboardAccessor ClipboardAccessor { get; }

        /// <summary>
        /// The selection offsets are relative to newContent, not to the editor text; focus moves
        /// back to the editor afterwards.
        /// </summary>
        private void ReplaceSelectionInExpressionEditor(string newContent, int selectionInNewContentStart, int selectionInNewContentLength)
        {
            Language.ReplaceSelection(newContent, selectionInNewContentStart, selectionInNewContentLength);
            Language.FocusEditor();
        }

        /// <summary>
        /// The map's keys must be upper-case; both lookups upper-case the identifier, so matching
        /// ignores case: a key "ABC" is found for "abc".
        /// </summary>
        private sealed class FormulaToolTipProvider : IToolTipForIdentifierProvider
        {
            private readonly Dictionary<string, string> m_aliasDescriptionMap;

            public FormulaToolTipProvider(Dictionary<string, string> aliasDescriptionMap)
            {
                m_aliasDescriptionMap = aliasDescriptionMap;
            }

            public string LookupToolTip(string identifier)
            {
                var upperCaseId = identifier.ToUpperInvariant();
                return m_aliasDescriptionMap.TryGetValue(upperCaseId, out var value) ? value : "Not found";
            }

            /// <summary>
            /// Checks alias syntax first, then presence in the map, and builds each message from
            /// the identifier and the reason.
            /// </summary>
            public bool IsValid(string identifier, out string errorMessage)
            {
                if (!Identifier.IsFormulaAlias(identifier))
                {
                    errorMessage = identifier + " : Not an alias";
                    return false;
                }

                var upperCaseId = identifier.ToUpperInvariant();
                if (!m_aliasDescriptionMap.ContainsKey(upperCaseId))
                {
                    errorMessage = identifier + " : Not found";
                    return false;
                }

                errorMessage = null;
                return true;
            }
        }
        #endregion

        #region Implementation of IAnalysisViewModel
        /// <summary>
        /// Throws on a null document. The document and id are stored before subscribing and
        /// listening, since both handlers use them, and the first sync runs last. The listener
        /// ignores internal updates, gives id-less channels a fresh id and reports the change: as a
        /// whole-analysis change with a generated description when any alias is automatic,
        /// otherwise with its full path.
        /// </summary>
        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            m_analysisId = analysisId;
            ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);

            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
            {
                if (m_isDoingInternalUpdates.IsClaimed)
                    return;

                foreach (var channel in Channels.Where(s => s.AnalysisChannelId == null))
                    channel.AnalysisChannelId = Manuscript.CreateChannelId();

                if (FormulaAlias.Aliases.Cast<FormulaSeriesAliasViewProperties>().Any(a => a.IsAuto))
                {
                    var description = ManuscriptPropertiesBase.GetPropertyDescription(source, propertyName);
                    m_document.PropertiesChanged(m_analysisId, this, null, $"Change of {description}");
                }
                else
                    m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName);
            });

            UpdateFromCalculationResult();
        }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value, nameof(IsInitializedWithData));
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.BackgroundRender;
        #endregion

        /// <summary>
        /// Only results for this analysis trigger a resync.
        /// </summary>
        private void ManuscriptChanged(object sender, PartialCalculationResult e)
        {
            if (e.IsFor(m_analysisId))
                UpdateFromCalculationResult();
        }

        /// <summary>
        /// Runs with the internal-update flag claimed so that none of the assignments below reach
        /// the document as user edits. It returns without changes when there is no result or
        /// internal settings, and stops early after a warning when FormulaAlias is null.
        /// </summary>
        private void UpdateFromCalculationResult()
        {
            using var manuscriptValues = m_isDoingInternalUpdates.Claim();
            var calculationResult = m_document.GetCalculationResult(m_analysisId);

            if (calculationResult?.InternalSettings == null)
                return;

            var formulaData = (FormulaInternalData)calculationResult.InternalSettings;
            // Holds channel rows rather than ids: every row not in edit starts here, rows matched
            // by the result are removed, and the rest are deleted as stale further down. Rows in
            // edit are never added, so they survive the sync.
            var allCurrentChannelIds = new HashSet<FormulaChannelViewProperties>(Channels.Where(channel => !channel.IsBeingEdited));

            if (calculationResult.AnalysisProperties != null)
            {
                IsInitializedWithData = true;

                // While properties are applied, the factory must not delete channels that are
                // being edited.
                using (m_recordFactory.UseShouldDeleteCallback(item => !(item is FormulaChannelViewProperties channel) || !channel.IsBeingEdited))
                    ManuscriptUtilities.ApplyProperties2<FormulaProperties>(formulaData.Properties, this, m_recordFactory);

                if (FormulaAlias == null)
                {
                    m_errorSink.ReportWarning("FormulaAlias is null");
                    return;
                }

                var allCurrentAliasIds = new HashSet<FormulaSeriesAliasProperties>(FormulaAlias.Aliases);

                foreach (var channel in formulaData.AllChannels)
                {
                    var id = channel.AnalysisChannelProperties.Id;
                    var channelProperties = Channels.FirstOrDefault(x => x.AnalysisChannelId == id);
                    if (channelProperties == null)
                    {
                        channelProperties = new FormulaChannelViewProperties { AnalysisChannelId = id, Manuscript = m_document, FormulaViewProperties = this};
                        Channels.Add(channelProperties);
                    }
                    else
                        allCurrentChannelIds.Remove(channelProperties);

                    channel.AnalysisChannelProperties.LoadRecord(channelProperties, m_converter);
                    // The error message, when present, replaces the description: ErrorMessage "x"
                    // makes Description "x".
                    channelProperties.Description = channel.ErrorMessage ?? channel.Description;
                    channelProperties.ErrorMessage = channel.ErrorMessage;
                    channelProperties.IsList = channel.IsList;
                }

                CommonDescription = formulaData.CommonDescription;

                var channelSettings = AnalysisViewHelper.FindAnalysisTexts(calculationResult.InternalChannelSettings);

                foreach (var aliasChannel in formulaData.AliasChannels)
                {
                    // Aliases are matched by channel id; a missing one gets a new view whose list
                    // fields are set before it is added to the collection.
                    if (FormulaAlias.Aliases.FirstOrDefault(x => x.AnalysisChannelId == aliasChannel.Properties.AnalysisChannelId) is not FormulaSeriesAliasViewProperties view)
                    {
                        view = new FormulaSeriesAliasViewProperties { AnalysisChannelId = aliasChannel.Properties.AnalysisChannelId };
                        UpdateOtherFormulaSeriesAliasProperties();
                        FormulaAlias.Aliases.Add(view);
                    }
                    else
                    {
                        UpdateOtherFormulaSeriesAliasProperties();
                        allCurrentAliasIds.Remove(view);
                    }

                    var ov = aliasChannel.InputCalculationResults.FirstOrDefault(a => a.ErrorMessage != null)?.ErrorMessage;
                    // For non-list aliases the first input error wins; otherwise the description
                    // is built from the channel settings. HasInputError is set by that error even
                    // for list aliases, whose description ignores it.
                    view.Description = (!(view.IsList) ? ov : null) ?? AnalysisViewHelper.AppendAnalysisText(channelSettings, calculationResult.FindInternalChannelSettings(view.AnalysisChannelId), aliasChannel.Description);
                    view.Alias = aliasChannel.Properties.Alias;
                    view.IsAuto = aliasChannel.IsAuto;
                    view.HasInputError = ov != null;
                    view.ErrorMessage = aliasChannel.ErrorMessage;

                    void UpdateOtherFormulaSeriesAliasProperties()
                    {
                        view.IsList = aliasChannel.Properties.IsList;
                        // A list alias uses its own channel id as ListId; any other alias takes
                        // the list id of its input result, which may be null.
                        view.ListId = view.IsList ? aliasChannel.Properties.AnalysisChannelId : aliasChannel.InputCalculationResult?.ListId;
                    }
                }

                AliasCommonDescription = formulaData.AliasCommonDescription;

                // Aliases the result no longer contains are removed.
                foreach (var item in allCurrentAliasIds)
                    FormulaAlias.Aliases.Remove(item);

                IsUsingMissingFunctions = calculationResult.IsUsingMissingFunctions;

                AnalysisViewHelper.NestedChannels(FormulaAlias.Aliases.Cast<FormulaSeriesAliasViewProperties>(), VisibleAliases, GetListInfo());
            }
            else
                FormulaAlias?.Aliases.Clear();

            foreach (var channel in allCurrentChannelIds)
                Channels.Remove(channel);

            // Only error-free, non-list aliases are offered, trimmed and keyed upper-case: alias "
            // Abc " yields key "ABC" with text "Abc". Every channel receives this same list
            // instance.
            var allCurrentInputSeries = formulaData.AliasChannels
                .Where(a => a.ErrorMessage == null && !a.Properties.IsList)
                .Select(a => a.Properties.Alias.Trim())
                .Select(a => new ValueDescription<string>(a.ToUpperInvariant(), a, null))
                .ToList();

            foreach (FormulaChannelViewProperties channel in Channels)
                channel.AllCurrentInputSeries = allCurrentInputSeries;

            m_functionProvider = calculationResult.GlobalState.Functions;

            // Rebuilt on each sync so the editor parses with the current functions and document
            // variables.
            Language.ParseContext = new FormulaAnalysisParseContext(m_functionProvider, formulaData.DocumentVariables);

            // Blank aliases are skipped, and aliases that differ only in case share one key whose
            // description comes from the first of them.
            if (FormulaAlias == null)
                Language.ToolTipProvider = new FormulaToolTipProvider(new Dictionary<string, string>());
            else
                Language.ToolTipProvider = new FormulaToolTipProvider(FormulaAlias
                    .Aliases
                    .Cast<FormulaSeriesAliasViewProperties>()
                    .Where(p => !string.IsNullOrWhiteSpace(p.Alias))
                    .GroupBy(p => p.Alias.ToUpperInvariant())
                    .ToDictionary(p => p.Key, p => p.First().Description));

            // Functions are keyed by upper-case name and parameter count, so overloads with
            // different counts stay separate entries.
            var availableRawFunctions = formulaData
                .BuiltInFunctions
                .ToDictionary(f => (f.Name.ToUpperInvariant(), f.ParameterTypes.Count),
                    f => new FormulaLanguageEditorFunction(f.Signature.ToString(), f.Description + "\n\n" + f.ParameterReference, f.Group, f.Name, f.ParameterTypes.Count));

            var functions = formulaData.Functions;
            if (functions != null)
            {
                foreach (var item in functions)
                {
                    // Document functions replace built-ins with the same key: a document AVG with
                    // 2 parameters replaces the built-in ("AVG", 2) while a built-in ("AVG", 3)
                    // stays.
                    availableRawFunctions[(item.UpperName, item.ParameterCount)] = new FormulaLanguageEditorFunction(item.ToString(), item.Definition.Description + "\n\n" + item.CreateParameterDescription(), item.Definition.Group, item.Name, item.ParameterCount);
                }
            }

            FormulaFunctions = availableRawFunctions.Values.OrderBy(f => f.Group).ThenBy(f => f.Name).ThenBy(f => f.ParameterCount).ToList();

            // Only variables allowed in formula analysis appear, keyed "var:" plus the name; a new
            // dictionary is assigned on every sync.
            var createSeriesIdTuple = new Dictionary<string, (bool, AsyncBindableString)>();

            foreach (var item in calculationResult.VariableLookup.Values)
            {
                if (item.IsAllowedInFormulaAnalysis())
                    createSeriesIdTuple["var:" + item.Name] = (true, new AsyncBindableString($"var:{item.Name} [Variable]\r\n\r\n" + item.Description));
            }
            this.AvailableSeries = createSeriesIdTuple;

            // True when any alias shown at the top level of VisibleAliases is a list.
            HasLists = VisibleAliases.Any(a => a.IsList);
        }
        #region Implementation of ICommandTarget
        /// <summary>
        /// All three ICommandTarget members forward to m_routedCommandHelper, where only the Help
        /// command is registered.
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
    }
}
