/*
 * Backs a grid that shows information about each input series of a series list document, and
 * writes the user's sort and column choices back into that document's series information settings.
 * UpdateFromChannels supplies the manuscript, the list properties and the channels, and fills the
 * fields that the sort, column, change-region and revision-history handlers read, so those
 * handlers rely on it having run. Column choices either live in the document, when the settings
 * are enabled, or in the local view state. Local choices are broadcast through the event
 * aggregator so that other instances in local mode show the same columns. The commands act on the
 * list of rows selected in the grid, which arrives as the command parameter.
 */
namespace Belnetor.MainApp.Documents
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Security.Cryptography;
    using System.Windows;
    using System.Windows.Input;
    using global::ZallaRen;
    using global::ZallaRen.AccountSettings;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeriesList;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Collections;
    using global::ZallaRen.Common.Entities;
    using global::ZallaRen.Communication.Entity;
    using global::ZallaRen.Communication.EntityRestrictions;
    using global::ZallaRen.FileStorage;
    using global::ZallaRen.Translations;
    using global::ZallaRen.UsageStatistics;
    using global::ZallaRen.Utilities;
    using global::ZallaRen.WpfClient;
    using global::ZallaRen.WpfClient.Controls;
    using global::ZallaRen.WpfClient.Controls.ColumnPicker;
    using global::ZallaRen.WpfClient.Infrastructure;
    using global::ZallaRen.WpfClient.Modules.EntityFavorites;
    using global::ZallaRen.WpfClient.Modules.EntityHighlighting;
    using global::ZallaRen.WpfClient.Modules.SeriesRevisionHistory;
    using global::ZallaRen.WpfClient.Utilities;
    using global::ZallaRen.WpfClient.ViewModels;
    using global::Belnetor.MainApp.Modules.AnalyticsActivity;
    using global::Prism.Commands;
    using global::Prism.Events;
    using global::Telerik.Windows.Controls;
    using ZallaRen;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Utilities.Async;
    using System.Threading;
    using ZallaRen.Common.Logging;

    /// <summary>
    /// Provides the interface between the series list information properties window (the view) and <see cref="SeriesListViewProperties"/> (the model).
    /// </summary>
    public sealed class SeriesListSeriesInfoViewProperties
        : ViewModelBase, IColumnSelectionController
    {
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly ILogger m_logger;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IEntityHighlightManager m_highlightManager;
        private readonly ISeriesListSeriesInfoViewState m_state;
        private readonly IUsageCounter m_usageCounter;
        private readonly IEditEntityFavoriteController m_entityFavoriteController;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IEventAggregator m_eventAggregator;
        private readonly IClipboardAccessor m_clipboardAccessor;
        private readonly IResolver m_resolver;
        private readonly IErrorSink m_errorSink;
        private readonly IAccountRoleSource m_accessProvider;
        private readonly IDbLanguageAccessor m_dbLanguageAccessor;
        private readonly IEntityRestrictionsDownloader m_entityRestrictions;

        /// <summary> Value of <see cref="CommonTitle"/>. </summary>
        private string m_commonTitle;

        /// <summary>
        /// The manuscript for which this window is being displayed.
        /// </summary>
        private IManuscriptViewModel m_manuscript;

        /// <summary>
        /// The underlying list properties.
        /// </summary>
        private SeriesListViewProperties m_properties;

        /// <summary>
        /// The underlying series information properties.
        /// </summary>
        private SeriesInfoSettingsProperties m_seriesInfoProperties;

        /// <summary>
        /// Value of <see cref="SortDirection"/>.
        /// </summary>
        private ListSortDirection? m_sortDirection;

        /// <summary>
        /// Value of <see cref="SortMemberPath"/>.
        /// </summary>
        private string m_sortMemberPath;

        /// <summary>Gets or sets the collection of input channels.</summary>
        public MultipleChangeObservableCollection<EntityInstanceThatHasAnInstanceViewModel> Channels { get; } = new();

        /// <summary>
        /// Claimed while ShowDialog writes the series information settings, so that those writes
        /// are marked as made by this view model itself.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new();
        
        /// <summary> Holds column names. </summary>
        private readonly MultipleChangeObservableCollection<string> m_columnStates = new();

        /// <summary>
        /// Only stores the services and builds the commands; document-dependent state is filled
        /// later by UpdateFromChannels.
        /// </summary>
        public SeriesListSeriesInfoViewProperties(
            ILogger logger,
            ITitleGenerator titleGenerator,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            IEntityHighlightManager highlightManager,
            IUsageCounter usageCounter,
            IModalDialogHost dialogHost,
            ISeriesListSeriesInfoViewState state,
            IEditEntityFavoriteController entityFavoriteController,
            ReferencedDocumentProviderViewModel documentProvider,
            IEventAggregator eventAggregator,
            IClipboardAccessor clipboardAccessor,
            IResolver resolver,
            IErrorSink errorSink,
            IAccountRoleSource accessProvider,
            IDbLanguageAccessor dbLanguageAccessor,
            IEntityRestrictionsDownloader entityRestrictions)
        {
            m_resolver = resolver;
            m_errorSink = errorSink;
            m_accessProvider = accessProvider;
            m_clipboardAccessor = clipboardAccessor;
            m_eventAggregator = eventAggregator;
            m_usageCounter = usageCounter;
            m_state = state;
            m_highlightManager = highlightManager;
            m_logger = logger;
            m_titleGenerator = titleGenerator;
            m_attributeCollectionSource = attributeCollectionSource;
            m_entityFavoriteController = entityFavoriteController;
            m_dialogHost = dialogHost;
            AddFavoriteCommand = new DelegateCommand<object>(this.HandleAddFavorite, CanAddFavorite);
            CopySeriesCommand = new DelegateCommand<object>(this.HandleCopySeries);
            ChangeRegionCommand = new DelegateCommand<object>(ExecuteChangeRegion, CanChangeRegion);
            this.SortedCommand = new DelegateCommand<GridViewSortingEventArgs>(this.HandleSorted);
            this.ShowRevisionHistoryCommand = new DelegateCommand<IList>(this.ExecuteShowRevisionHistory, this.CanExecuteShowRevisionHistory);

            // The referenced-document name comes from the first item only: for an empty list, or
            // when the first item is not an EntityInstanceViewModel, the name is null.
            documentProvider.Initialize(
                items => (items.Count > 0 ? (items[0] as EntityInstanceViewModel)?.PrimaryName : null),
                null);
            this.ReferencedDocument = documentProvider;

            // Receives column selections published by other instances, including this one, which
            // HandleExogenousColumnChanges filters out by sender.
            eventAggregator.GetEvent<SeriesInfoColumnsChangedEvent>().Subscribe(this.HandleExogenousColumnChanges);
            m_dbLanguageAccessor = dbLanguageAccessor;
            m_entityRestrictions = entityRestrictions;
        }

        /// <summary>
        /// Stores the grid's new sort into the series information settings; the SortDirection and
        /// SortMemberPath properties are not updated here but are read back from the settings in
        /// UpdateFromChannels.
        /// </summary>
        private void HandleSorted(GridViewSortingEventArgs args)
        {
            // Uses the same numbers as ListSortDirection, where Ascending is 0 and Descending is
            // 1, and any other state, such as no sorting, becomes -1, which IntToListSortDirection
            // turns back into null.
            static int TranslateSortingState(SortingState state)
            {
                return state switch
                {
                    SortingState.Ascending => 0,
                    SortingState.Descending => 1,
                    _ => -1
                };
            }

            // Both settings changes are grouped under one undo entry, and they are committed
            // together.
            using var transaction = new ManuscriptViewModelUndoTransaction(m_manuscript, "Change calculated series properties");
            m_seriesInfoProperties.SortDirection = TranslateSortingState(args.NewSortingState);
            // When the event carries no column, only the direction is stored and the previous sort
            // column is kept.
            if (args.Column is not null)
                m_seriesInfoProperties.SortByColumn = args.Column.SortMemberPath;
            transaction.Commit();
        }

        public ICommand SortedCommand { get; }

        public ICommand ShowRevisionHistoryCommand { get; }
        
        private bool CanExecuteShowRevisionHistory(IList commandParameter)
        {
            // Without the revisions feature the command stays disabled, whatever is selected.
            if (!m_accessProvider.HasAccess("FeatureRevisions"))
                return false;
            
            // Enabled when at least one selected series has revisions; ExecuteShowRevisionHistory
            // opens the first such series.
            foreach (var e in commandParameter)
            {
                if (e is SeriesListSeriesInfoEntityViewModel instance &&
                    instance.StoresRevisionHistory)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves a new controller on each call and opens the dialog for the first selected row
        /// whose entity has revisions; the break keeps it to a single dialog.
        /// </summary>
        private void ExecuteShowRevisionHistory(IList commandParameter)
        {
            foreach (var e in commandParameter)
            {
                if (e is SeriesListSeriesInfoEntityViewModel instance &&
                    instance.Entity.MetaAttributes.HasRevisions())
                {
                    var controller = m_resolver.Resolve<ISeriesRevisionHistoryController>();
                    controller.ShowDialogForSeries(instance.Entity.PrimaryName, showValueErrors: false);
                    break;
                }
            }
        }
        
        private void ExecuteChangeRegion(object obj)
        {
            // A parameter that is not a list is ignored, and any exception raised while building
            // the channels or showing the dialog goes to the error sink.
            if (!(obj is IList list))
                return;
            m_errorSink.TryCatch(
                () =>
                {
                    // Each matching name is wrapped as a ChannelEntity with a null first argument;
                    // when nothing matches, no dialog is shown.
                    var channels = GetSelectedSeriesForChangeRegion(list)
                        .Select(s => new ChannelEntity(null, s))
                        .ToList();
                    if (channels.Count == 0)
                        return;

                    m_resolver.Resolve<ChangeDocumentRegionController>().Show(m_manuscript, channels, enableDuplication: false);
                });
        }

        /// <summary>
        /// Returns names of selected time series that are inputs of the list, either directly or
        /// through list expressions. The result is evaluated lazily, so CanChangeRegion's Any stops
        /// at the first match. Names are not deduplicated, and one row can yield several names.
        /// </summary>
        private IEnumerable<string> GetSelectedSeriesForChangeRegion(IList list)
        {
            // First would throw when there are no channels, which is why CanChangeRegion checks
            // Channels.Any before calling this method. Only the first channel's current input
            // series are gathered, keyed by name.
            var allInput = m_properties.Channels.First().AllCurrentInputSeries
                .ToHashSet(i => i.Name);

            // Names, without prefix, of the document lists that any channel refers to.
            var listNames = m_properties.Channels
                .SelectMany(c => c.EntityReferences)
                .Where(s => s.IsDocumentList)
                .Select(s => s.Identifier.NameWithoutPrefix)
                .ToHashSet();
            // For lists without a key type, gathers the channel identifier names of each
            // referenced list and of its referenced child lists; a list that is not referenced
            // itself still adds the channels of its referenced child lists.
            var listExpressions = m_properties.Lists.Lists
                .Where(l => l.KeyType == null)
                .SelectMany(l =>
                {
                    IEnumerable<string> selectionExpressions = listNames.Contains(l.Name)
                        ? l.Channels.Select(c => c.ActualIdentifier?.Name).WhereNotNull()
                        : Array.Empty<string>();
                    var childListsSelectionExpressions = l.ChildLists.Items
                        .Where(cl => listNames.Contains(cl.Name))
                        .SelectMany(i => i.Channels.Select(c => c.ActualIdentifier?.Name).WhereNotNull());
                    return childListsSelectionExpressions.Concat(selectionExpressions);
                })
                .ToHashSet();

            // Every alias, the primary name and each identifier name of a valid row are tested.
            // For example, a row named "A" with alias "B", where only "B" is an input series,
            // yields just "B".
            var revisionIndependentInstanceSelectByName = list
                .OfType<SeriesListSeriesInfoEntityViewModel>()
                .Where(IsValidForChangeRegion)
                .Select(instance => instance.Entity
                    .AliasesAndPrimaryName()
                    .Concat(instance.Identifiers.Select(i => i.Name))
                    .ToList())
                .SelectMany(s => s)
                .Where(s => allInput.Contains(s) || listExpressions.Contains(s));
            return revisionIndependentInstanceSelectByName;

            // Only rows with a non-empty primary name that is not a document series, and whose
            // entity type is "TimeSeries", can take part.
            static bool IsValidForChangeRegion(SeriesListSeriesInfoEntityViewModel instance) =>
                !instance.PrimaryName.IsNullOrEmpty() &&
                !Identifier.IsDocumentSeries(instance.PrimaryName) &&
                instance.EntityType == "TimeSeries";
        }

        /// <summary>
        /// Gets the change region command.
        /// </summary>
        public ICommand ChangeRegionCommand { get; }


        /// <summary>
        /// Copies the series.
        /// </summary>
        /// <param name="obj">The selected entities.</param>
        private void HandleCopySeries(object obj)
        {
            // An empty or non-list selection leaves the clipboard untouched.
            if (!(obj is IList list) || list.Count == 0)
                return;

            // Each name goes on its own line; for rows "X" and "Y" the text is "X", a newline,
            // then "Y". If no row is a SeriesListSeriesInfoEntityViewModel the joined text is
            // empty and the method returns early.
            var selectedTexts = string.Join(Environment.NewLine, list.OfType<SeriesListSeriesInfoEntityViewModel>().Select(s => s.PrimaryNameWithRevision));
            if (selectedTexts.Length == 0)
                return;

            var dataObject = new DataObject();
            // The text is stored as Unicode text, so non-ASCII names survive the copy.
            dataObject.SetText(selectedTexts, TextDataFormat.UnicodeText);

            m_clipboardAccessor.SetClipboardDataObject(dataObject);
        }

        /// <summary>
        /// Gets the copy series.
        /// </summary>
        public ICommand CopySeriesCommand { get; }

        /// <summary>
        /// Mirrors column choices from other instances, but only while this document uses local
        /// columns.
        /// </summary>
        private void HandleExogenousColumnChanges(SeriesInfoColumnsChangedPayload payload)
        {
            // The cast to object makes this a reference comparison, skipping the payload this
            // instance published itself in ShowDialog.
            if ((object)payload.Sender == this) return;

            // The property pattern fails when m_seriesInfoProperties is still null, so events
            // arriving before UpdateFromChannels are ignored, and so are events arriving while
            // document columns are enabled.
            if (m_seriesInfoProperties is { IsEnabled: false })
                m_columnStates.ReplaceAllWith(payload.Columns);
        }

        /// <summary>
        /// Gets or sets the sort direction,
        /// which is either <see cref="ListSortDirection.Ascending"/>,
        /// <see cref="ListSortDirection.Descending"/>, or <see langword="null"/>
        /// to indicate that the list follows its input order.
        /// </summary>
        public ListSortDirection? SortDirection
        {
            get => m_sortDirection;
            set => this.UpdateProperty(ref m_sortDirection, value);
        }

        /// <summary>
        /// Gets or sets the sort member path, which is
        /// the name of a series information column.
        /// If <see langword="null"/>, the list follows its input order.
        /// </summary>
        public string SortMemberPath
        {
            get => m_sortMemberPath;
            set => this.UpdateProperty(ref m_sortMemberPath, value);
        }

        public ReferencedDocumentProviderViewModel ReferencedDocument { get; }

        /// <inheritdoc cref="ISeriesListSeriesInfoViewState.ColumnWidth"/>>
        public IDictionary<string, double> ColumnWidths => m_state.ColumnWidth;

        /// <summary> The column states. </summary>
        public IList<string> ColumnStates => m_columnStates;

        /// <inheritdoc cref="IColumnSelectionController.ShowDialog"/>>
        public bool ShowDialog(GridViewColumnCollection columns, IList<string> state)
        {
            // The dialog starts in document mode when the document already stores its own columns,
            // and in local mode otherwise.
            var viewModel = new SelectColumnsViewModel(new SelectColumnsDialog())
            {
                StateSelectionMode = m_seriesInfoProperties.IsEnabled
                    ? StateSelectionMode.DocumentState
                    : StateSelectionMode.LocalState
            };
            viewModel.Initialize(columns);

            // A null or false dialog result leaves settings, local state and columns unchanged.
            var result = m_dialogHost.ShowDialog(viewModel.View);
            if (result.GetValueOrDefault())
            {
                using (var transaction = new ManuscriptViewModelUndoTransaction(m_manuscript, "Changed series information columns"))
                {
                    // Document mode replaces the stored column list and enables it, so the columns
                    // travel with the document and can be undone.
                    if (viewModel.StateSelectionMode == StateSelectionMode.DocumentState)
                    {
                        using (m_isDoingInternalUpdates.Claim())
                        {
                            m_seriesInfoProperties.Columns.Clear();
                            m_seriesInfoProperties.Columns.AddRange(viewModel.UserSelection.Select(column =>
                                new SeriesInfoColumnProperties { ColumnName = column }));
                            m_seriesInfoProperties.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // Local mode only disables the document columns inside the undo
                        // transaction, while the chosen columns go to the local view state.
                        using (m_isDoingInternalUpdates.Claim())
                            m_seriesInfoProperties.IsEnabled = false;
                        m_state.ColumnState.Clear();
                        m_state.ColumnState.AddRange(viewModel.UserSelection);
                    }

                    transaction.Commit();
                }
                // The displayed columns are set from the user's selection after the transaction,
                // so the grid ends up showing exactly that choice even if the IsEnabled change
                // above triggered RefreshColumns.
                m_columnStates.ReplaceAllWith(viewModel.UserSelection);

                // Only local choices are broadcast; a read-only wrapper over m_columnStates is
                // sent so receivers cannot change this instance's list.
                if (viewModel.StateSelectionMode == StateSelectionMode.LocalState)
                    m_eventAggregator.GetEvent<SeriesInfoColumnsChangedEvent>().Publish(
                        new SeriesInfoColumnsChangedPayload(this, new System.Collections.ObjectModel.ReadOnlyCollection<string>(m_columnStates)));
            }
            // The method returns false in every case, whatever the user chose.
            return false;
        }

        /// <summary>
        /// The optional sender and event arguments let this method serve as the IsEnabled handler
        /// registered in UpdateFromChannels, as well as being called directly. Document columns are
        /// shown when enabled, and the local view state otherwise.
        /// </summary>
        private void RefreshColumns(object o = null, PropertyChangedEventArgs e = null)
        {
            var settings = m_properties.SeriesInfoSettings;
            m_columnStates.ReplaceAllWith(settings.IsEnabled
                ? settings.Columns.Select(a => a.ColumnName)
                : m_state.ColumnState);
            OnPropertyChanged(nameof(this.ColumnStates));
        }

        public ICommand AddFavoriteCommand { get; }

        /// <summary>
        /// Opens a dialog for the user to store the selected entity as a favorite instance.
        /// </summary>
        private void HandleAddFavorite(object commandParameter)
        {
            // The dialog opens only when the selection contains at least one eligible time series.
            if (!(commandParameter is IList selected) || selected.Count == 0)
                return;

            var favoriteNames = GetSelectedEntityInstanceViewModels(selected);
            if (favoriteNames.Count == 0)
                return;
                
            m_entityFavoriteController.ShowDialog(favoriteNames, null, null);
            // Usage is counted only when the dialog was actually shown.
            m_usageCounter.Increment("MainApp.SeriesInfo.AddFavorite");
        }

        /// <summary>
        /// Decides whether <see cref="HandleAddFavorite"/> should be called.
        /// </summary>
        private static bool CanAddFavorite(object commandParameter)
        {
            // Static because it relies only on the parameter, using the same filter as
            // HandleAddFavorite so the command is enabled exactly when that handler would open the
            // dialog.
            if (!(commandParameter is IList selected) || selected.Count == 0)
                return false;

            return GetSelectedEntityInstanceViewModels(selected).Count != 0;
        }

        /// <summary>
        /// Decides whether <see cref="ExecuteChangeRegion"/> should be called.
        /// </summary>
        private bool CanChangeRegion(object commandParameter)
        {
            if (!(commandParameter is IList list) || list.Count == 0)
                return false;

            // An empty channel list disables the command before GetSelectedSeriesForChangeRegion,
            // whose First call needs at least one channel.
            if (!m_properties.Channels.Any())
                return false;

            var revisionIndependentNames = GetSelectedSeriesForChangeRegion(list);

            return revisionIndependentNames.Any();
        }

        /// <summary>
        /// Applies the same time-series rules as IsValidForChangeRegion, but to any
        /// IEntityIdentifier, and returns the primary names in selection order.
        /// </summary>
        private static List<string> GetSelectedEntityInstanceViewModels(IList selected)
        {
            return selected
                .OfType<IEntityIdentifier>()
                .Where(IsSelected)
                .Select(i => i.PrimaryName)
                .ToList();

            bool IsSelected(IEntityIdentifier instance) =>
                !instance.PrimaryName.IsNullOrEmpty() &&
                !Identifier.IsDocumentSeries(instance.PrimaryName) &&
                instance.EntityType == "TimeSeries";
        }

        /// <inheritdoc cref="ISeriesListChannelsViewProperties.ColumnSelector"/>>
        public IColumnSelectionController ColumnSelector => this;

        /// <summary>
        /// Rebinds this view model to a new document state: fields first, then sort, columns,
        /// channel rows and highlights.
        /// </summary>
        public void UpdateFromChannels(IManuscriptViewModel manuscript, SeriesListViewProperties properties, IEnumerable<SeriesListInputChannelViewProperties> channels, CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();

            m_properties = properties;
            m_seriesInfoProperties = m_properties.SeriesInfoSettings;

            // A null manuscript throws, after m_properties and m_seriesInfoProperties have already
            // been replaced.
            m_manuscript = manuscript ?? throw new ArgumentNullException(nameof(manuscript));

            // The stored integer is mapped back, for example -1 to null and 1 to Descending.
            SortDirection = IntToListSortDirection(m_seriesInfoProperties.SortDirection);
            SortMemberPath = m_seriesInfoProperties.SortByColumn;

            RefreshColumns();
            // Removing before adding keeps repeated calls with the same settings object from
            // registering RefreshColumns twice for IsEnabled changes.
            PropertyChangedEventManager.RemoveHandler(m_seriesInfoProperties, this.RefreshColumns, nameof(m_seriesInfoProperties.IsEnabled));
            PropertyChangedEventManager.AddHandler(m_seriesInfoProperties, this.RefreshColumns, nameof(m_seriesInfoProperties.IsEnabled));

            // Exchange-rate channels and channels without an original series get no row.
            var inputGroup = channels.Where(c => !c.IsExchangeRate && c.OriginalSeries is not null); // just a precaution

            CommonTitle = properties.CommonTitle;
            // Each row uses its channel's revision vintage when there is one, and the list's
            // vintage otherwise.
            Channels.ReplaceAllWith(
                inputGroup.Select(c => new SeriesListSeriesInfoEntityViewModel(c, m_attributeCollectionSource, m_titleGenerator, c.Revision?.Vintage ?? properties.Vintage, m_dbLanguageAccessor, m_entityRestrictions)));

            // Highlighting runs without being awaited; its exceptions are passed to
            // IgnoreExceptions with the logger instead of reaching the caller.
            _ = m_highlightManager.AssignHighlights(Channels.ToList(), cancellationToken).IgnoreExceptions(m_logger);

            // Raised explicitly after the rows are replaced, so the grid reapplies the sort to the
            // new rows even when the values have not changed.
            this.OnPropertyChanged(nameof(this.SortDirection));
            this.OnPropertyChanged(nameof(this.SortMemberPath));
        }
        
        /// <summary>
        /// Gets a common title for all series in <see cref="Channels"/>,
        /// or <see langword="null"/> if they have different titles.
        /// </summary>
        public string CommonTitle
        {
            get => m_commonTitle;
            private set
            {
                // An empty title is stored as null, so "no common title" has a single
                // representation.
                this.UpdateProperty(ref m_commonTitle, string.IsNullOrEmpty(value) ? null : value);
            }
        }

        /// <summary>
        /// Negative values mean "follow input order" and become null; 0 and 1 are cast directly to
        /// Ascending and Descending.
        /// </summary>
        private static ListSortDirection? IntToListSortDirection(int sortDirection) =>
            sortDirection < 0 ? null : (ListSortDirection)sortDirection;
    }
}
