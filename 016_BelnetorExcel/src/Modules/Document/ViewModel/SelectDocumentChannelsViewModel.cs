/*
 * Backs a dialog for choosing and arranging the channels of a document-based Excel data store.
 * Initialize loads the document into a SingleDocumentViewModel held in Document, and every command
 * then edits Document.VisibleChannels: reordering, blanks, check state, cut and paste through a
 * custom clipboard format, and drag and drop through the IDragDropOwner members. Changes to order
 * are written back with StoreChannelSettings, and Ok copies the document's link state and name
 * into DataStore before closing. EditEmbedded saves the document to OLE storage, opens it in its
 * server for editing, and reloads the model afterwards.
 */
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Modules.Common;
using Belnetor.Excel.Modules.Document.View;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ZallaRen.Analytics.Interop;
using ZallaRen.Analytics.Interop.ComTypes;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    public sealed partial class SelectDocumentChannelsViewModel : OutputSetting, IDragDropOwner<ChannelViewModel>, IIncludedMetaProvider
    {
        /// <summary>
        /// One converter instance is shared by all dialogs; it turns StartDate and EndDate into
        /// display text with the current culture.
        /// </summary>
        private static readonly PointInTimeConverter PointInTimeConverter = new();

        private readonly IManuscriptDataLoader m_dataLoader;
        private readonly IErrorSink m_errorSink;
        private readonly IResolver m_resolver;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IOutputSettings m_outputSettings;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IClipboardConfigurationHandler m_clipboardConfigurationHandler;
        private readonly IAccountRoleSource m_accountRoleSource;
        private readonly IMessageBoxFacade m_messageBoxFacade;
        private readonly IShowHelpTopic m_helpTopic;
        /// <summary>
        /// Set only by Initialize, so DataStore and every member that reads it is null until
        /// Initialize has run.
        /// </summary>
        private IDocumentDataStoreDefinition m_dataStore;

        /// <summary>
        /// Clipboard format name for cut channels; CanPaste only checks that data exists under this
        /// key, not that it parses.
        /// </summary>
        private const string CopyChannelClipboardKey = "Quanovel.Xla.Document.ChannelCopy";

        /// <summary>
        /// Clipboard payload with the XML shape of an IsCut attribute plus one Channel element per
        /// channel id, holding the id as text.
        /// </summary>
        private sealed class CopyPayload : IXmlLoadSave
        {
            public bool IsCut { get; set; }
            public void LoadFromXml(XElement document)
            {
                // AttributeOrThrow makes a payload without IsCut fail instead of defaulting to
                // copy.
                IsCut = (bool)document.AttributeOrThrow("IsCut");

                // Ids are appended to ChannelIds, so loading twice into one instance would
                // duplicate them.
                foreach (var item in document.Elements("Channel"))
                {
                    ChannelIds.Add((string)item);
                }
            }

            public void SaveToXml(XElement document)
            {
                document.Add(new XAttribute("IsCut", IsCut));
                foreach (var channelId in ChannelIds)
                {
                    document.Add(new XElement("Channel", channelId));
                }
            }

            public IList<string> ChannelIds { get; } = new List<string>();
        }

        public ICustomPointInTimeHandler CustomPointInTimeHandler { get; } = new CellReferenceCustomPointInTimeHandler();

        public SelectDocumentChannelsViewModel(
            ISelectDocumentChannelsView view,
            IResolver resolver,
            IErrorSink errorSink,
            IManuscriptDataLoader dataLoader,
            ISettingsRepository settingsRepository,
            IShowHelpTopic helpTopic,
            IModalDialogHost dialogHost,
            IOutputSettings outputSettings,
            IProgressTrackerController progressTracker,
            IClipboardConfigurationHandler clipboardConfigurationHandler,
            IAccountRoleSource accountRoleSource,
            IMessageBoxFacade messageBoxFacade)
        {
            // The view gets this model before any field is set, so it must not read model state
            // while Model is being assigned.
            View = view;
            View.Model = this;
            m_outputSettings = outputSettings;
            m_progressTracker = progressTracker;
            m_clipboardConfigurationHandler = clipboardConfigurationHandler;
            m_resolver = resolver;
            m_errorSink = errorSink;
            m_dataLoader = dataLoader;
            m_dialogHost = dialogHost;
            SettingsRepository = settingsRepository;
            m_helpTopic = helpTopic;
            // Source and target are separate DragDropData instances, but both route through this
            // object's IDragDropOwner members.
            ColumnsDropSourceHandler = new DragDropData<SelectDocumentChannelsViewModel, ChannelViewModel>(this);
            ColumnsDropTargetHandler = new DragDropData<SelectDocumentChannelsViewModel, ChannelViewModel>(this);
            m_accountRoleSource = accountRoleSource;
            m_messageBoxFacade = messageBoxFacade;
        }

        [RelayCommand]
        private void DiscontinuedEntityInformation()
        {
            ShowReplacementDialog(ReplacementKind.DiscontinuedSeries);
        }

        [RelayCommand]
        private void AlternativeSeriesInformation()
        {
            ShowReplacementDialog(ReplacementKind.AlternativeSeries);
        }

        /// <summary>
        /// Linked data sets cannot be edited here; a Yes answer opens the document for editing
        /// through EditEmbedded, and either answer skips the discontinued-entity dialog.
        /// </summary>
        private void ShowReplacementDialog(ReplacementKind kind)
        {
            if (Document.IsLinked)
            {
                var result = m_messageBoxFacade.ShowDialog("This dataset is a linked Excel Data set.\r\nTo edit it you must open it in the Analytics program.\r\nDo you wish to do so now?", "You are editing a linked Excel Data set.", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    EditEmbedded();
                }

                return;
            }

            m_resolver.Resolve<IDiscontinuedEntityInformationController>().ShowDialog(Document, DiscontinuedDialogSettings.For(kind, false));
        }

        /// <summary>
        /// Replacing a blank is limited to internal users, and only when the single current item is
        /// a blank row.
        /// </summary>
        private bool CanExecuteReplaceBlankWithChannel(object arg)
        {
            if (!IsInternalUser)
            {
                return false;
            }

            if (SelectedItem != null && SelectedItem.IsBlank)
            {
                return true;
            }

            return false;
        }

        [ObservableProperty]
        private bool m_isInternalUser;

        [RelayCommand(CanExecute = nameof(CanExecuteReplaceBlankWithChannel))]
        private void ReplaceBlankWithChannel(object obj)
        {
            // The command parameter must be an object array whose first element is the channel to
            // move into the blank's place.
            if (obj is not object[] parameters)
            {
                return;
            }

            if (parameters.Length < 1)
            {
                return;
            }

            var selectedChannel = SelectedItem;
            var sourceChannel = parameters[0] as ChannelViewModel;

            // Relies on DisplayIndex matching list position; the source takes the blank's index,
            // which pushes the blank one place away, and the blank is then removed outright,
            // bypassing CanExecuteDelete.
            Move(sourceChannel!.DisplayIndex, selectedChannel.DisplayIndex);
            Delete(selectedChannel);
            // Renumbers DisplayIndex after the removal so later moves and pastes see consecutive
            // positions.
            Document.SetDisplayIndexes();
        }

        [RelayCommand]
        private void CellReferencePaste(object commandParameter)
        {
            try
            {
                if (commandParameter is not RoutedEventArgs eventArgs)
                {
                    return;
                }

                // Errors from reading or applying the clipboard are reported to the user instead
                // of being thrown.
                PasteCellReferenceHelper.HandlePaste(m_clipboardConfigurationHandler, SettingsRepository, eventArgs);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportUserError(ex, "Unable to interpret clipboard data");
            }
        }

        /// <summary>
        /// Cut is allowed only when every selected item is a root channel; an empty selection
        /// passes, and a non-ChannelViewModel item throws on the cast.
        /// </summary>
        private bool CanExecuteCut(object arg)
        {
            if (arg is not IList items)
            {
                return false;
            }

            foreach (var item in items)
            {
                if (!((ChannelViewModel)item).IsRoot)
                {
                    return false;
                }
            }

            return true;
        }

        private bool CanPaste(object arg)
        {
            var clipboardDataObject = ClipboardUtilities.GetClipboardDataObject(m_errorSink);
            return clipboardDataObject?.GetData(CopyChannelClipboardKey) != null;
        }

        [RelayCommand(CanExecute = nameof(CanPaste))]
        private void PasteBelow(object commandParameter) => HandlePaste(commandParameter, below: true);

        [RelayCommand(CanExecute = nameof(CanPaste))]
        private void PasteAbove(object commandParameter) => HandlePaste(commandParameter, below: false);

        /// <summary>
        /// Moves the cut channels next to target: below puts them after it, above puts them at its
        /// position.
        /// </summary>
        private void HandlePaste(object commandParameter, bool below)
        {
            if (commandParameter is not ChannelViewModel target)
            {
                return;
            }

            var clipboardDataObject = ClipboardUtilities.GetClipboardDataObject(m_errorSink);
            if (clipboardDataObject?.GetData(CopyChannelClipboardKey) is not string xmlString || string.IsNullOrEmpty(xmlString))
            {
                return;
            }

            var items = Document?.VisibleChannels;
            if (items == null)
            {
                return;
            }

            var clipoardElement = XElement.Parse(xmlString);
            var copyPayload = new CopyPayload();
            copyPayload.LoadFromXml(clipoardElement);

            // Example: channels A,B,C,D at 0 to 3, A and B cut (stored as ids B,A), pasted below
            // D, give insertIndex 4 and maxIndex 3.
            var offset = below ? 1 : 0;

            var maxIndex = items.Count - 1;
            var insertIndex = target.DisplayIndex + offset;
            // Ids arrive in reverse selection order and each is inserted at the same index, so the
            // inserted block ends up in the original order.
            foreach (var id in copyPayload.ChannelIds)
            {
                var channel = items.FirstOrDefault(a => a.Id == id);

                // Only cut payloads move channels; ids not found among the visible channels are
                // skipped.
                if (channel != null && copyPayload.IsCut)
                {
                    // A channel taken from above the insertion point shifts everything after it up
                    // by one, so the index drops to match. In the example B at 1 makes it 3, then
                    // A at 0 makes it 2, giving C,D,A,B.
                    if (items.IndexOf(channel) < insertIndex)
                    {
                        insertIndex--;
                    }

                    Document.VisibleChannels.Remove(channel);
                    // maxIndex comes from the count before removal, so after removing one item it
                    // equals the new count and the insert appends at the end.
                    var clampedIndex = Math.Min(maxIndex, insertIndex); // Clamping the index to the valid/available range
                    Document.VisibleChannels.Insert(clampedIndex, channel);
                    channel.IsBeingCut = false;

                    if (channel.IsList)
                    {
                        // Moved list channels are collapsed so their group stays together.
                        channel.IsExpanded = false;
                    }
                }
            }

            // Settings are saved before renumbering, and HandleCopyOrCut also renumbers, so
            // DisplayIndex matches position on both sides of the paste.
            StoreChannelSettings();
            Document.SetDisplayIndexes();
        }

        [RelayCommand(CanExecute = nameof(CanCopy))]
        private void Copy(object commandParameter) => HandleCopyOrCut(commandParameter, isCut: false);
        private static bool CanCopy(object arg) => false;

        [RelayCommand(CanExecute = nameof(CanExecuteCut))]
        private void Cut(object commandParameter) => HandleCopyOrCut(commandParameter, isCut: true);

        /// <summary>
        /// Builds the payload and clears the IsBeingCut marker from every visible channel first, so
        /// only the latest selection shows as cut.
        /// </summary>
        private void HandleCopyOrCut(object commandParameter, bool isCut)
        {
            if (commandParameter is not IList selectedItems)
            {
                return;
            }

            var itemCollection = Document?.VisibleChannels;
            if (itemCollection == null)
            {
                return;
            }

            Document.SetDisplayIndexes();

            itemCollection.ForEach(a => a.IsBeingCut = false);

            var copyPayload = new CopyPayload { IsCut = isCut };
            foreach (ChannelViewModel item in selectedItems)
            {
                item.IsBeingCut = isCut;
                // Inserting at position 0 stores the ids in reverse of the selection order, which
                // HandlePaste relies on.
                copyPayload.ChannelIds.Insert(0, item.Id);
            }

            var copyPayloadXml = new XElement("CopyDocumentChannels");
            var dataObject = new DataObject();
            copyPayload.SaveToXml(copyPayloadXml);

            // Written as unformatted XML text, which HandlePaste parses back with XElement.Parse.
            dataObject.SetData(CopyChannelClipboardKey, copyPayloadXml.ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
            ClipboardUtilities.SetClipboardDataObject(dataObject, m_errorSink);
        }

        /// <summary>
        /// Only blank rows can be deleted through the command; a null channel disables it.
        /// </summary>
        private bool CanExecuteDelete(ChannelViewModel channel) => channel?.IsBlank ?? false;

        [RelayCommand(CanExecute = nameof(CanExecuteDelete))]
        private void Delete(ChannelViewModel channel)
        {
            if (channel != null)
            {
                Document.VisibleChannels.Remove(channel);
            }
        }
        [RelayCommand]
        private void AddBlankItem() => Document?.AddNewBlankItem();

        [RelayCommand(CanExecute = nameof(CanExecuteInsertBlank))]
        private void InsertBlankBelow(ChannelViewModel channel) => Document?.InsertNewBlankItem(channel, false);

        [RelayCommand(CanExecute = nameof(CanExecuteInsertBlank))]
        private void InsertBlankAbove(ChannelViewModel channel) => Document?.InsertNewBlankItem(channel, true);

        /// <summary>
        /// Blank rows cannot be inserted for matrix series and can only be placed next to root
        /// channels.
        /// </summary>
        private bool CanExecuteInsertBlank(ChannelViewModel channel)
        {
            if (Document is null || Document.SelectedSeriesType == AnalysisDataCapabilities.Matrix)
            {
                return false;
            }

            return channel?.IsRoot ?? false;
        }

        public DataStorePositionViewModel Position { get; private set; }

        /// <summary>
        /// Copies the data store's output options into the shared output settings and saves the
        /// additional metadata state, if any.
        /// </summary>
        [RelayCommand]
        private void SaveOutputSettings()
        {
            m_outputSettings.OutputOrder = DataStore.OutputOrder;
            m_outputSettings.OutputOrientation = DataStore.OutputOrientation;
            m_outputSettings.MissingValueOutput = DataStore.ExcelMissingValueOutput;
            m_outputSettings.PeriodDateType = DataStore.PeriodDateType;
            m_outputSettings.TitleAsLink = DataStore.TitlesAsLink;
            AdditionalMeta?.SaveState();
        }

        [RelayCommand(CanExecute = nameof(CanCheck))]
        private void Check() => ExecuteCheckOrUncheck(true);

        private bool CanCheck() => CanExecuteCheckOrUncheck(true);

        [RelayCommand(CanExecute = nameof(CanUncheck))]
        private void Uncheck() => ExecuteCheckOrUncheck(false);

        private bool CanUncheck() => CanExecuteCheckOrUncheck(false);

        /// <summary>
        /// Sets IsIncluded on every selected item; a null selection does nothing.
        /// </summary>
        private void ExecuteCheckOrUncheck(bool checkSelected)
        {
            if (SelectedItems == null)
            {
                return;
            }

            foreach (ChannelViewModel item in SelectedItems)
            {
                item.IsIncluded = checkSelected;
            }
        }

        /// <summary>
        /// Enabled when at least one selected item is not yet in the target state, so Check is
        /// disabled once all selected items are already included.
        /// </summary>
        private bool CanExecuteCheckOrUncheck(bool checkSelected)
        {
            if (SelectedItems == null)
            {
                return false;
            }

            foreach (ChannelViewModel item in SelectedItems)
            {
                if (item.IsIncluded != checkSelected)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Changing the index refreshes the move commands, because their CanExecute depends on it.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(MoveUpCommand))]
        [NotifyCanExecuteChangedFor(nameof(MoveDownCommand))]
        private int m_selectedIndex;

        /// <summary>
        /// Moving needs exactly one selected item and a row above it.
        /// </summary>
        private bool CanExecuteMoveUp()
        {
            return SelectedIndex > 0 && SelectedItems.Count == 1;
        }

        [RelayCommand(CanExecute = nameof(CanExecuteMoveUp))]
        private void MoveUp()
        {
            // The postfix decrement keeps the old position and updates the property first.
            // Example: SelectedIndex 3 gives Move(3, 2).
            var oldIndex = SelectedIndex--;
            Move(oldIndex, SelectedIndex);
        }

        private bool CanExecuteMoveDown()
        {
            if (Document?.VisibleChannels == null)
            {
                return false;
            }

            // Example: with 5 visible channels and SelectedIndex 4, 4 + 1 < 5 fails, so the last
            // row cannot move down.
            return SelectedIndex + 1 < Document.VisibleChannels.Count && SelectedItems.Count == 1;
        }

        [RelayCommand(CanExecute = nameof(CanExecuteMoveDown))]
        private void MoveDown()
        {
            var oldIndex = SelectedIndex++;
            Move(oldIndex, SelectedIndex);
        }

        /// <summary>
        /// A target outside the list is ignored. Otherwise the item is moved, the selection follows
        /// it, and the order is saved.
        /// </summary>
        private void Move(int oldIndex, int newIndex)
        {
            if (newIndex < 0 || newIndex >= Document.VisibleChannels.Count)
            {
                return;
            }

            var itemToMove = Document.VisibleChannels[oldIndex];
            Document.VisibleChannels.RemoveAt(oldIndex);
            Document.VisibleChannels.Insert(newIndex, itemToMove);

            SelectedIndex = newIndex;

            StoreChannelSettings();
        }

        /// <summary>
        /// Shows the cell reference text when the start date comes from a cell; otherwise shows
        /// StartDate as text in the current culture.
        /// </summary>
        public string StartDateOrReference
        {
            get
            {
                if (DataStore.UseCellReferenceForStartDate)
                    return DataStore.StartDateCell;
                else
                    return (string)PointInTimeConverter.ConvertTo(null, CultureInfo.CurrentCulture, DataStore.StartDate, typeof(string));
            }
            set
            {
                // Parsing and storage of the value are left to the shared handler, which updates
                // DataStore.
                CellReferenceCustomPointInTimeHandler.SetStartDateOrReference(CustomPointInTimeHandler, DataStore, value);

            }
        }
        /// <summary>
        /// Works the same way as StartDateOrReference, but for the end date fields.
        /// </summary>
        public string EndDateOrReference
        {
            get
            {
                if (DataStore.UseCellReferenceForEndDate)
                    return DataStore.EndDateCell;
                else
                    return (string)PointInTimeConverter.ConvertTo(null, CultureInfo.CurrentCulture, DataStore.EndDate, typeof(string));
            }
            set
            {
                CellReferenceCustomPointInTimeHandler.SetEndDateOrReference(CustomPointInTimeHandler, DataStore, value);
            }
        }

        public IDocumentDataStoreDefinition DataStore
        {
            get
            {
                return m_dataStore;
            }
        }

        /// <summary>
        /// Lists the title modes from TitleModes except Custom.
        /// </summary>
        public IEnumerable<ValueDescription<TitleMode>> ValidTitleModes
        {
            get
            {
                return TitleModes.Where(titleMode => titleMode.Value != TitleMode.Custom);
            }
        }

        public ISettingsRepository SettingsRepository { get; }

        public static string ConfigurationName => nameof(SelectDocumentChannelsViewModel);

        public ISelectDocumentChannelsView View { get; }
        public IList SelectedItems { get; set; }
        public IList Items { get; set; }

        [ObservableProperty]
        private ChannelViewModel m_selectedItem;

        [RelayCommand]
        private void Help() => m_helpTopic.Show("exceldocumentchannels");

        [RelayCommand]
        private void Cancel() => View.Close(false);

        [RelayCommand]
        private void Ok()
        {
            StoreChannelSettings();
            DataStore.IsLinked = Document.IsLinked;
            DataStore.SourceDocumentMri = Document.SourceDocumentMri;
            DataStore.DocumentName = Document.Name;
            Document.CleanUp();
            View.Close(true);
        }

        /// <summary>
        /// Position is saved each time, but channel settings are skipped while the document reports
        /// IsBusy.
        /// </summary>
        private void StoreChannelSettings()
        {
            Position?.Save();
            if (!Document.IsBusy)
            {
                Document.StoreChannelSettings();
            }
        }

        public AdditionalMetadataViewModel AdditionalMeta { get; private set; }

        public IEnumerable<ValueDescription<ExcelOutputOrder>> ExcelOrderOptions
        {
            get
            {
                return CommonExcelValueDescriptions.AvailableOutputOrders.Wrap();
            }
        }

        public IEnumerable<ValueDescription<ExcelPeriodDateType>> ExcelPeriodDateTypes
        {
            get
            {
                return CommonExcelValueDescriptions.AvailablePeriodDates.Wrap();
            }
        }

        /// <summary>
        /// Order matters here: the metadata and position models are built and their bindings
        /// refreshed before the document loads, and the internal-user flag is set only after a load
        /// succeeds.
        /// </summary>
        public async Task Initialize(IDocumentDataStoreDefinition definition, [AllowNull] IOleObjectFacade oleObject, IExcelWindowFacade? window, Mri source)
        {
            TaskUtilities.VerifyAccess();
            m_dataStore = definition ?? throw new ArgumentNullException(nameof(definition));

            var metaViewModel = m_resolver.Resolve<AdditionalMetadataViewModel>();
            // The metadata model is told whether an OLE object exists, as oleObject == null.
            metaViewModel.Initialize(definition, oleObject == null, this);
            AdditionalMeta = metaViewModel;

            Position = m_resolver.Resolve<DataStorePositionViewModel>().Initialize(definition, oleObject, window, definition.IsNew || definition.IsCreate);
            OnPropertyChanged(nameof(Position));
            // DataStore has no setter, so bindings to it and to the date texts are refreshed by
            // hand after m_dataStore changes.
            OnPropertyChanged(nameof(DataStore));
            OnPropertyChanged(nameof(StartDateOrReference));
            OnPropertyChanged(nameof(EndDateOrReference));

            try
            {
                if (definition.IsLinked)
                {
                    await LoadSingleDocument(definition.SourceDocumentMri).ConfigureAwait(true);
                }
                else
                {
                    // For a new data store, or one with no XML yet, the document is first read
                    // from source. That call stores the XML in the data store, which the next line
                    // then loads into the view model.
                    if (definition.IsNew || definition.DocumentXml == null)
                    {
                        await LoadSingleDocument(source).ConfigureAwait(true);
                    }

                    await LoadSingleDocument(definition.DocumentXml, null).ConfigureAwait(true);
                }

                // Load failures propagate to the caller, so the flag keeps its default when
                // loading fails.
                IsInternalUser = m_accountRoleSource.HasAccess("FeatureInternalTools");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Rebuilds Document from XML and releases the previous document first; currentChannelState
        /// is passed straight to the new model's Initialize.
        /// </summary>
        private async Task LoadSingleDocument(XDocument document, [MaybeNull] IReadOnlyCollection<ChannelViewModel> currentChannelState)
        {
            TaskUtilities.VerifyAccess();

            Document?.CleanUp();

            var singleDocumentViewModel = m_resolver.Resolve<SingleDocumentViewModel>();
            var model = await m_dataLoader.LoadFromXml(document).ConfigureAwait(true);
            // Only linked data stores give the new document a source MRI; embedded ones pass null.
            Mri sourceMri = null;
            if (m_dataStore.IsLinked)
            {
                sourceMri = m_dataStore.SourceDocumentMri;
            }

            singleDocumentViewModel.Initialize(m_dataStore, model, sourceMri, currentChannelState);
            Document = singleDocumentViewModel;
        }

        /// <summary>
        /// Loads the document at path, stores its XML and file name in the data store, and fails
        /// with a user error when the document has no analysis.
        /// </summary>
        private async Task LoadSingleDocument(Mri path)
        {
            TaskUtilities.VerifyAccess();

            var document = await m_dataLoader.LoadDocumentXml(path).ConfigureAwait(true);

            var model = await m_dataLoader.LoadFromXml(document).ConfigureAwait(true);

            m_dataStore.DocumentXml = document;
            m_dataStore.DocumentName = path.FileNameWithoutExtension;
            var singleDocumentViewModel = m_resolver.Resolve<SingleDocumentViewModel>();
            singleDocumentViewModel.Initialize(m_dataStore, model, path, null);
            Document = singleDocumentViewModel;

            if (!Document.HasAnalysis)
            {
                throw new UserErrorException("Unable to find analysis in the document.");
            }
        }

        [ObservableProperty]
        private SingleDocumentViewModel m_document;

        /// <summary>
        /// Runs before the new document becomes current and passes the view's selection lists to
        /// its fill-down handler.
        /// </summary>
        partial void OnDocumentChanging(SingleDocumentViewModel value)
        {
            value.FillDownHandler.SelectedItems = SelectedItems;
            value.FillDownHandler.ControlItems = Items;
        }

        /// <summary>
        /// Opens the document in its OLE server for editing, then reloads the model from whatever
        /// the editor saved or from the linked source.
        /// </summary>
        [RelayCommand]
        private void EditEmbedded()
        {
            async Task UpdateModel(IReadOnlyCollection<ChannelViewModel> currentChannelState)
            {
                // Rebuilds from the data store's XML, which is updated below before this runs.
                await LoadSingleDocument(m_dataStore.DocumentXml, currentChannelState);
            }

            var storage = BelnetorOleDocumentHelpers.CreateMemoryStorage();

            try
            {
                // The visible channels from before editing are passed to the rebuilt model.
                var oldState = Document.VisibleChannels;

                SaveToStorage(storage);

                var isLinked = Document.IsLinked;

                var oleObject = BelnetorOleDocumentHelpers.LoadOleObject(storage);
                var close = false;

                try
                {
                    var embeddedDialog = m_resolver.Resolve<EditingEmbeddedDialogViewModel>();
                    var zeroSize = new OleRect(0, 0, 0, 0);

                    // Activates the object with its primary verb and an empty rectangle; a failing
                    // HRESULT becomes an exception.
                    var errorCode = oleObject.DoVerb((int)ObjectVerb.Primary, IntPtr.Zero, null, 0, IntPtr.Zero, zeroSize);
                    Marshal.ThrowExceptionForHR(errorCode);

                    // From here until the object is closed normally, the finally block must close
                    // it without saving.
                    close = true;

                    if (!isLinked)
                    {
                        oleObject.SetHostNames("Excel add-in", Document.Name);
                    }

                    oleObject.SetClientSite(embeddedDialog);
                    embeddedDialog.Initialize(oleObject, storage, isLinked);
                    m_dialogHost.ShowDialog((Window)embeddedDialog.View);
                    // SaveIfDirty writes the editor's changes back into storage before the client
                    // site is detached.
                    oleObject.Close((int)OleCloseOption.SaveIfDirty);
                    oleObject.SetClientSite(null);
                    close = false;

                    // A linked document is re-read from its source MRI, since the edits went to
                    // that file; a failure is reported and the old XML stays.
                    if (isLinked && m_dataStore.SourceDocumentMri != null)
                    {
                        try
                        {
                            var updatedMri = m_dataStore.SourceDocumentMri;

                            var task = m_dataLoader.LoadDocumentXml(updatedMri);
                            m_progressTracker.ShowProgressTracker(task, null, "Refreshing document");
                            task.Wait();
                            m_dataStore.DocumentXml = task.Result;
                            m_dataStore.DocumentName = updatedMri.FileNameWithoutExtension;
                        }
                        catch (Exception conversionException)
                        {
                            m_errorSink.ReportUserError(conversionException);
                        }
                    }

                    // Embedded edits are read back from storage only when the editor marked the
                    // document dirty; linked documents always reload.
                    if (embeddedDialog.IsDocumentDirty || isLinked)
                    {
                        if (!isLinked)
                        {
                            UpdateDataStore(storage);
                        }

                        var updateModelTask = UpdateModel(oldState);
                        m_progressTracker.ShowProgressTracker(updateModelTask, null, "Updating model");
                        updateModelTask.Wait();
                    }

                    View.ActivateWindow();
                }
                finally
                {
                    if (close)
                    {
                        oleObject.SetClientSite(null);
                        oleObject.Close((int)OleCloseOption.NoSave);
                    }

                    Marshal.ReleaseComObject(oleObject);
                }
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Unable to load document.");
            }
            finally
            {
                // Storage is released even when loading fails, and the error is reported instead
                // of thrown.
                Marshal.ReleaseComObject(storage);
            }
        }

        /// <summary>
        /// Writes the format header, then either a link stub holding only the source MRI in a CDATA
        /// section or the full document XML.
        /// </summary>
        private void SaveToStorage(IStorage storage)
        {
            StoreChannelSettings();

            BelnetorOleDocumentHelpers.WriteFormatHeader(storage);

            using (var stream = new ComStream(BelnetorOleDocumentHelpers.CreateContentStream(storage)))
            {
                using (var writer = XmlWriter.Create(stream))
                {
                    XDocument documentXml;
                    if (Document.IsLinked && m_dataStore.SourceDocumentMri != null)
                    {
                        XNamespace ns = "http://schemas.garderen.eu/2021/linkeddocument";
                        documentXml = new XDocument();
                        var mriString = m_dataStore.SourceDocumentMri.ToString();

                        documentXml.Add(new XElement(ns + "SourceMri", new XCData(mriString)));
                    }
                    else
                    {
                        documentXml = m_dataStore.DocumentXml;
                    }

                    documentXml.Save(writer);
                }
            }

        }

        /// <summary>
        /// Replaces the data store XML with the storage contents, unless the storage still holds a
        /// SourceMri link stub.
        /// </summary>
        private void UpdateDataStore(IStorage storage)
        {
            using (var stream = new ComStream(BelnetorOleDocumentHelpers.OpenContentStream(storage)))
            {
                using (var reader = XmlReader.Create(stream))
                {
                    var xDocument = XDocument.Load(reader);

                    if (xDocument.Root.Name.LocalName == "SourceMri")
                    {
                        return;
                    }

                    m_dataStore.DocumentXml = xDocument;
                }
            }
        }

        /// <summary>
        /// Collects metadata for included channels. Blanks are skipped, a collapsed list adds the
        /// metadata of each of its list items, and other channels add their own metadata when it is
        /// not null.
        /// </summary>
        ICollection<MetaAttributeCollection> IIncludedMetaProvider.GetIncludedMeta()
        {
            if (Document == null)
            {
                return [];
            }

            var items = new List<MetaAttributeCollection>();
            foreach (var channel in Document.VisibleChannels.Where(a => a.IsIncluded))
            {
                if (channel.IsBlank)
                {
                    continue;
                }
                else if (channel.IsList && !channel.IsExpanded)
                {
                    foreach (var listItem in Document.ListItems(channel.ListId!))
                    {
                        var metaAttributeCollection = listItem.Meta;
                        items.Add(metaAttributeCollection);
                    }
                }
                else
                {
                    var metaAttributeCollection = channel.Meta;
                    if (metaAttributeCollection != null)
                    {
                        items.Add(metaAttributeCollection);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Both handlers are created in the constructor and never change.
        /// </summary>
        public IDropSource ColumnsDropSourceHandler { get; }

        public IDropTarget ColumnsDropTargetHandler { get; }

        ChannelViewModel IDragDropOwner<ChannelViewModel>.GetItemById(string id)
        {
            return Document.GetItemById(id);
        }

        /// <summary>
        /// Dropping after a list channel in grouped view targets the list's last channel, so the
        /// item lands after the group. Example: list channels at 3, 4 and 5 give 5.
        /// </summary>
        int IDragDropOwner<ChannelViewModel>.GetTargetIndex(ChannelViewModel target, DropInsertLocation location)
        {
            if (target.IsList && !Document.UseFlatListView && location == DropInsertLocation.After)
            {
                return Document.VisibleChannels.LastIndexOf(c => c.ListId == target.ListId);
            }

            // Otherwise the drop uses the target's own position in the visible list.
            return Document.VisibleChannels.IndexOf(target);
        }

        ObservableCollection<ChannelViewModel> IDragDropOwner<ChannelViewModel>.Items => Document.VisibleChannels;

        ChannelViewModel IDragDropOwner<ChannelViewModel>.CurrentItem => SelectedItem;

        /// <summary>
        /// Drag and drop works only between root channels, so items inside expanded lists cannot be
        /// moved or used as targets.
        /// </summary>
        bool IDragDropOwner<ChannelViewModel>.IsValidTarget(ChannelViewModel source, ChannelViewModel target)
        {
            return source.IsRoot && target.IsRoot;
        }

        /// <summary>
        /// Follow-up handling after a drop is left to the document model.
        /// </summary>
        void IDragDropOwner<ChannelViewModel>.OnDropped(ChannelViewModel target)
        {
            Document.OnDropped(target);
        }
    }
}
