/*
 * Backs a dialog in which the user picks, orders and includes the channels of a document tied to a
 * data store definition, then writes the result back into that definition. Initialize must run
 * first: it stores the definition, builds the metadata and position helpers and loads a
 * SingleDocumentViewModel into Document, which nearly every command reads through VisibleChannels.
 * Reordering comes from move commands, drag and drop, and a cut and paste that travels through the
 * clipboard as a small XML payload. Editing opens the document as an OLE object in a memory
 * storage and reloads the model afterwards. OK stores channel settings and link details into the
 * definition before closing the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using Prism.Commands;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Modules.Common;
using Belnetor.Excel.Modules.Document.View;
using Belnetor.Excel.Modules.Properties;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Settings2;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Interop;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.Utilities.DataObjectSetting;

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    /// <summary>
    /// Besides the dialog logic, it supplies the list, lookup and target-index callbacks for the
    /// drag and drop handlers, and the included metadata for the additional metadata view model.
    /// </summary>
    public sealed class SelectDocumentChannelsViewModel : OutputSetting, IDragDropOwner<ChannelViewModel>, IIncludedMetaProvider
    {
        private readonly IManuscriptDataLoader m_dataLoader;
        private readonly IErrorSink m_errorSink;
        private readonly IResolver m_resolver;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IOutputSettings m_outputSettings;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IClipboardConfigurationHandler m_clipboardConfigurationHandler;
        private readonly IAccountRoleSource m_accountRoleSource;
        /// <summary>
        /// Set once in Initialize and read by the loading, saving and editing steps; the DataStore
        /// property exposes it.
        /// </summary>
        private IDocumentDataStoreDefinition               m_dataStore;
        private SingleDocumentViewModel m_document;
        private ChannelViewModel        m_selectedItem;
        /// <summary>
        /// Tracks the selected row's position in VisibleChannels; the move commands both read and
        /// update it.
        /// </summary>
        private int                     m_selectedIndex;
        /// <summary>
        /// Custom clipboard format name shared by HandleCopyOrCut, which writes the payload, and
        /// CanPaste and HandlePaste, which look for it.
        /// </summary>
        private const string CopyChannelClipboardKey = "Quanovel.Xla.Document.ChannelCopy";
        /// <summary>
        /// Passed to the static setter helpers used by StartDateOrReference and EndDateOrReference.
        /// </summary>
        public ICustomPointInTimeHandler CustomPointInTimeHandler { get; } = new CellReferenceCustomPointInTimeHandler();

        public SelectDocumentChannelsViewModel(ISelectDocumentChannelsView view, IResolver resolver, IErrorSink errorSink, IManuscriptDataLoader dataLoader,
            ISettingsRepository settingsRepository, IShowHelpTopic helpTopic, IModalDialogHost dialogHost,
            IOutputSettings outputSettings, IProgressTrackerController progressTracker, IClipboardConfigurationHandler clipboardConfigurationHandler, IAccountRoleSource accountRoleSource)
        {
            View = view;
            // Hands this instance back to the view so its bindings have a model before any command
            // runs.
            View.Model = this;
            m_outputSettings = outputSettings;
            m_progressTracker = progressTracker;
            m_clipboardConfigurationHandler = clipboardConfigurationHandler;
            m_resolver = resolver;
            m_errorSink = errorSink;
            m_dataLoader = dataLoader;
            m_dialogHost = dialogHost;
            SettingsRepository = settingsRepository;
            HelpCommand = new DelegateCommand<object>(a => helpTopic.Show("exceldocumentchannels"));
            OkCommand = new DelegateCommand<object>(ExecuteOk);
            CancelCommand = new DelegateCommand<object>(a => View.Close(false));
            MoveUpCommand = new DelegateCommand<object>(ExecuteMoveUp, CanExecuteMoveUp);
            MoveDownCommand = new DelegateCommand<object>(ExecuteMoveDown, CanExecuteMoveDown);
            UncheckCommand = new DelegateCommand<bool?>(a => ExecuteCheckOrUncheck(false), a => CanExecuteCheckOrUncheck(false));
            CheckCommand = new DelegateCommand<bool?>(a => ExecuteCheckOrUncheck(true), a => CanExecuteCheckOrUncheck(true));
            EditEmbeddedCommand = new DelegateCommand<object>(ExecuteEditEmbedded);
            AddBlankItemCommand = new DelegateCommand<object>(ExecuteAddBlankItem);
            ColumnsDropSourceHandler = new DragDropData<SelectDocumentChannelsViewModel, ChannelViewModel>(this);
            ColumnsDropTargetHandler = new DragDropData<SelectDocumentChannelsViewModel, ChannelViewModel>(this);
            SaveOutputSettingsCommand = new DelegateCommand<object>(ExecuteSaveOutput);
            ReplaceBlankWithChannelCommand = new DelegateCommand<object>(ExecuteReplaceBlankWithChannel, CanExecuteReplaceBlankWithChannel);
            DeleteCommand = new DelegateCommand<ChannelViewModel>(ExecuteDelete, CanExecuteDelete);
            InsertBlankBelowCommand = new DelegateCommand<ChannelViewModel>(HandleInsertBlankBelow, CanExecuteInsertBlank);
            InsertBlankAboveCommand = new DelegateCommand<ChannelViewModel>(HandleInsertBlankAbove, CanExecuteInsertBlank);
            // Copy's can-execute predicate returns false, so through commands only cut reaches
            // HandleCopyOrCut.
            CopyCommand = new DelegateCommand<object>(a => HandleCopyOrCut(a, false), a => false);
            CutCommand = new DelegateCommand<object>(a => HandleCopyOrCut(a, true), CanExecuteCut);
            PasteBelowCommand = new DelegateCommand<object>(a => HandlePaste(a, true), CanPaste);
            PasteAboveCommand = new DelegateCommand<object>(a => HandlePaste(a, false), CanPaste);
            CellReferencePasteCommand = new DelegateCommand<object>(HandleCellReferencePaste);
            m_accountRoleSource = accountRoleSource;
        }

        /// <summary>
        /// Enabled only for users granted internal tools access in Initialize, and only while a
        /// blank row is selected.
        /// </summary>
        private bool CanExecuteReplaceBlankWithChannel(object arg)
        {
            if (!IsInternalUser) 
                return false;
            if (SelectedItem != null && SelectedItem.IsBlank)
            {
                return true;
            }
            return false;
        }

        public bool IsInternalUser { get; private set; }
        public ICommand ReplaceBlankWithChannelCommand { get; }

        /// <summary>
        /// Expects an object array whose first element is the channel that should take the selected
        /// blank's place.
        /// </summary>
        private void ExecuteReplaceBlankWithChannel(object obj)
        {
            if(obj is not object[] parameters)
                return;
            if(parameters.Length<1)
                return;
            
            var selectedBlank = SelectedItem;
            var newChannel = parameters[0] as ChannelViewModel;
            
           // Move puts the channel at the blank's index and pushes the blank down one row.
           // Example: blank at 1 and channel at 4 gives channel at 1 and blank at 2, so the delete
           // then removes only the blank.
           Move(newChannel.DisplayIndex, selectedBlank.DisplayIndex);
           ExecuteDelete(selectedBlank);
           // Renumbers the display indexes after the move and the removal have changed row
           // positions.
           Document.SetDisplayIndexes();
        }

        public ICommand CellReferencePasteCommand { get;  }
        /// <summary>
        /// Only routed event arguments are handled; the helper does the reading of cell references,
        /// and any failure is shown to the user instead of escaping the command.
        /// </summary>
        private void HandleCellReferencePaste(object commandParameter)
        {
            try
            {
                if(commandParameter is not RoutedEventArgs routedEventArgs)
                    return;

                PasteCellReferenceHelper.HandlePaste(m_clipboardConfigurationHandler, SettingsRepository, routedEventArgs);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportUserError(ex, "Unable to interpret clipboard data");
            }
        }

        /// <summary>
        /// Every selected row must be a root row for cut to be allowed; an empty list passes
        /// because the loop never rejects.
        /// </summary>
        private bool CanExecuteCut(object arg)
        {
            if (!(arg is IList list))
            {
                return false;
            }

            foreach (var item in list)
            {
                if (!((ChannelViewModel)item).IsRoot)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Queries the clipboard on every can-execute check, so paste turns on as soon as a payload
        /// written by HandleCopyOrCut is present.
        /// </summary>
        private bool CanPaste(object arg)
        {
            var iDataObject = ClipboardUtilities.GetClipboardDataObject(m_errorSink);
            return iDataObject?.GetData(CopyChannelClipboardKey) != null;
        }

        public ICommand PasteBelowCommand { get; }

        public ICommand PasteAboveCommand { get; }

        /// <summary>
        /// Moves the cut rows named in the clipboard payload to just above or below the clicked
        /// row. Ids with no matching visible row, and payloads not marked as cut, change no
        /// position, but settings are still stored and indexes renumbered.
        /// </summary>
        private void HandlePaste(object commandParameter, bool below)
        {
            if (!(commandParameter is ChannelViewModel viewModel))
            {
                return;
            }

            var dataObject = ClipboardUtilities.GetClipboardDataObject(m_errorSink);

            var body = dataObject?.GetData(CopyChannelClipboardKey) as string;
            if (string.IsNullOrEmpty(body))
            {
                return;
            }

            var visibleChannels = Document?.VisibleChannels;
            if (visibleChannels == null)
            {
                return;
            }

            var dataDocument = XElement.Parse(body);
            var payload      = new CopyPayload();

            payload.LoadFromXml(dataDocument);

            var dropOffset = below ? 1 : 0;

            // Taken before any removal, so after one row is removed an insert at maxIndex lands at
            // the new end of the list.
            var maxIndex = visibleChannels.Count - 1;
            // Uses the clicked row's DisplayIndex, which HandleCopyOrCut refreshed when the
            // payload was made.
            var targetIndex = viewModel.DisplayIndex + dropOffset;

            foreach (var id in payload.ChannelIds)
            {
                // Ids were stored newest-first, so each insert at the same target pushes the
                // previous one down and the original order returns. Example: cutting X then Y
                // stores Y, X; inserting Y and then X at the same index gives X, Y.
                var item = visibleChannels.FirstOrDefault(a => a.Id == id);

                // if the user copies and paste in the same document, that item would just be moved.
                if (item != null && payload.IsCut)
                {
                    // Removing an item above the insert position moves that position up one row.
                    if (visibleChannels.IndexOf(item) < targetIndex)
                    {
                        // Example: rows A, B, C, D, cut A, paste below D. The target 4 drops to 3,
                        // A is removed leaving B, C, D, and Min(3, 3) puts A at the end.
                        targetIndex--;
                    }

                    Document.VisibleChannels.Remove(item);
                    var newIndex = Math.Min(maxIndex, targetIndex);
                    Document.VisibleChannels.Insert(newIndex, item);
                    item.IsBeingCut = false;

                    if (item.IsList)
                    {
                        // A moved list row is collapsed, and GetIncludedMeta then reports every
                        // item of that list.
                        item.IsExpanded = false;
                    }
                }
            }

            // Saves the new order first, then renumbers display indexes so later pastes and moves
            // work from current positions.
            StoreChannelSettings();

            Document.SetDisplayIndexes();
        }

        public ICommand CopyCommand { get; }
        public ICommand CutCommand { get; }

        /// <summary>
        /// Builds the clipboard payload from the selected rows and marks each one with IsBeingCut
        /// so the view can show the pending cut.
        /// </summary>
        private void HandleCopyOrCut(object commandParameter, bool isCut)
        {
            if (!(commandParameter is IList copies))
            {
                return;
            }

            var visibleChannels = Document?.VisibleChannels;
            if (visibleChannels == null)
            {
                return;
            }

            // Renumbers first so the DisplayIndex values HandlePaste reads later match the current
            // rows.
            Document.SetDisplayIndexes();
            // Clears the mark left by any earlier cut, so only the rows in this payload stay
            // marked.
            visibleChannels.ForEach(a => a.IsBeingCut = false);

            var dataDocument = new XElement("CopyDocumentChannels");
            var dataObject   = new DataObject();
            var payload      = new CopyPayload();

            payload.IsCut = isCut;

            foreach (ChannelViewModel copy in copies)
            {
                copy.IsBeingCut = isCut;
                // Inserting at the front stores the ids in reverse order; HandlePaste relies on
                // this to restore the original order.
                payload.ChannelIds.Insert(0, copy.Id);
            }

            payload.SaveToXml(dataDocument);
            // The XML is stored as a single unformatted string under the custom format key.
            dataObject.SetData(CopyChannelClipboardKey, dataDocument.ToString(SaveOptions.DisableFormatting));
            ClipboardUtilities.SetClipboardDataObject(dataObject, m_errorSink);
        }

        public ICommand InsertBlankBelowCommand { get;  }

        public ICommand InsertBlankAboveCommand { get;  }

        /// <summary>
        /// Delete is offered only for blank rows, though ExecuteDelete itself removes any row it is
        /// given.
        /// </summary>
        private bool CanExecuteDelete(ChannelViewModel channel)
        {
            return channel?.IsBlank == true;
        }

        private void ExecuteDelete(ChannelViewModel channel)
        {
            if(channel != null)
                Document.VisibleChannels.Remove(channel);
        }

        public ICommand DeleteCommand { get; }

        public ICommand AddBlankItemCommand { get; }

        private void ExecuteAddBlankItem(object obj)
        {
            Document?.AddNewBlankItem();
        }    
    
        private void HandleInsertBlankBelow(ChannelViewModel channel)
        {
            Document?.InsertNewBlankItem(channel, false);
        }
        private void HandleInsertBlankAbove(ChannelViewModel channel)
        {     
            Document?.InsertNewBlankItem(channel, true);
        }
        /// <summary>
        /// Blank rows cannot be inserted into table series, and only a root row can be the anchor.
        /// </summary>
        private bool CanExecuteInsertBlank(ChannelViewModel channel)
        {
            if (Document == null || Document.SelectedSeriesType == SeriesType.Table)
            {
                return false;
            }

            return channel?.IsRoot == true;
        }    
        
        public DataStorePositionViewModel Position { get; private set; }

        public ICommand SaveOutputSettingsCommand { get; }

        /// <summary>
        /// Copies the data store's current output options into the shared output settings, then
        /// asks the metadata view model to save its state.
        /// </summary>
        private void ExecuteSaveOutput(object obj)
        {
            m_outputSettings.OutputOrder = DataStore.OutputOrder;
            m_outputSettings.OutputOrientation = DataStore.OutputOrientation;
            m_outputSettings.MissingValueOutput = DataStore.ExcelMissingValueOutput;
            m_outputSettings.PeriodDateType = DataStore.PeriodDateType;
            m_outputSettings.TitleAsLink = DataStore.TitlesAsLink;
            AdditionalMeta?.SaveState();
        }
        
        public ICommand CheckCommand { get; }
        public ICommand UncheckCommand { get; }

        /// <summary>
        /// Sets IsIncluded on every selected row to the requested state.
        /// </summary>
        private void ExecuteCheckOrUncheck(bool checkSelected)
        {
            if (SelectedItems == null)
            {
                return;
            }

            foreach (var childViewModel in SelectedItems)
            {
                ((ChannelViewModel)childViewModel).IsIncluded = checkSelected;
            }
        }

        /// <summary>
        /// Enabled while at least one selected row differs from the requested state, so Uncheck
        /// turns on when any selected row is checked.
        /// </summary>
        private bool CanExecuteCheckOrUncheck(bool checkSelected)
        {
            if (SelectedItems == null)
            {
                return false;
            }

            // if any of the selected items is unchecked return true.
            foreach (var item in SelectedItems)
            {
                if (((ChannelViewModel)item).IsIncluded != checkSelected)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Changing the index re-queries both move commands, since their availability depends on
        /// position.
        /// </summary>
        public int SelectedIndex
        {
            get => m_selectedIndex;
            set
            {
                if (value != m_selectedIndex)
                {
                    m_selectedIndex = value;
                    MoveUpCommand.RaiseCanExecuteChanged();
                    MoveDownCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged();
                }
            }
        }

        public DelegateCommand<object> MoveUpCommand { get; }

        /// <summary>
        /// Needs exactly one selected row that is not already first.
        /// </summary>
        private bool CanExecuteMoveUp(object commandParameter)
        {
            return SelectedIndex > 0 && SelectedItems.Count == 1;
        }

        private void ExecuteMoveUp(object commandParameter)
        {
            // The post-decrement keeps the old index and sets the new one. Example: index 2 gives
            // oldIndex 2 and SelectedIndex 1, and the row moves from 2 to 1.
            var oldIndex = SelectedIndex--;
            Move(oldIndex, SelectedIndex);
        }

        public DelegateCommand<object> MoveDownCommand { get; }

        /// <summary>
        /// Needs exactly one selected row that is not already last.
        /// </summary>
        private bool CanExecuteMoveDown(object commandParameter)
        {
            var visibleChannels = Document?.VisibleChannels;
            if (visibleChannels == null)
            {
                return false;
            }
            
            return (SelectedIndex + 1) < Document.VisibleChannels.Count && SelectedItems.Count == 1;
        }

        private void ExecuteMoveDown(object commandParameter)
        {
            var oldIndex = SelectedIndex++;
            Move(oldIndex, SelectedIndex);
        }

        /// <summary>
        /// Only newIndex is range-checked; oldIndex is taken to be a valid row. Re-setting
        /// SelectedIndex keeps the selection on the moved row, and settings are stored after every
        /// move.
        /// </summary>
        private void Move(int oldIndex, int newIndex)
        {
            if (newIndex < 0 || newIndex >= Document.VisibleChannels.Count)
            {
                return;
            }

            var item = Document.VisibleChannels[oldIndex];
            Document.VisibleChannels.RemoveAt(oldIndex);
            Document.VisibleChannels.Insert(newIndex, item);
            SelectedIndex = newIndex;
            StoreChannelSettings();
        }
        
        /// <summary>
        /// Shows the start cell reference when the data store uses one, otherwise the start date
        /// formatted for the current culture; writes go through the point-in-time handler.
        /// </summary>
        public string StartDateOrReference       
        {
            get
            {
                if (DataStore.UseCellReferenceForStartDate)
                    return DataStore.StartDateCell;
                return (string)PointInTimeConverter.ConvertTo(null, CultureInfo.CurrentCulture, DataStore.StartDate, typeof(string));
            }
            set
            {
                CellReferenceCustomPointInTimeHandler.SetStartDateOrReference(CustomPointInTimeHandler, DataStore, value);
            }
        }

        /// <summary>
        /// Same rule as StartDateOrReference, applied to the end cell or end date.
        /// </summary>
        public string EndDateOrReference
        {
            get
            {
                if (DataStore.UseCellReferenceForEndDate)
                    return DataStore.EndDateCell;
                return (string)PointInTimeConverter.ConvertTo(null, CultureInfo.CurrentCulture, DataStore.EndDate, typeof(string));
            }
            set
            {
                CellReferenceCustomPointInTimeHandler.SetEndDateOrReference(CustomPointInTimeHandler, DataStore, value);
            }
        }

        public IDocumentDataStoreDefinition DataStore => m_dataStore;

        /// <summary>
        /// Offers every title mode except ChangeBoth.
        /// </summary>
        public IEnumerable<ValueDescription<TitleMode>> ValidTitleModes => TitleModes.Where(titleMode => titleMode.Value != TitleMode.ChangeBoth);

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand HelpCommand { get; }
        
        public ICommand EditEmbeddedCommand { get; }
        
        public ISettingsRepository SettingsRepository { get; }

        private static readonly PointInTimeConverter PointInTimeConverter = new PointInTimeConverter();

        public static string ConfigurationName
        {
            get { return typeof(SelectDocumentChannelsViewModel).Name; }
        }

        public ISelectDocumentChannelsView View { get; }

        public IList SelectedItems { get; set; }

        public IList Items { get; set; }

        public ChannelViewModel SelectedItem
        {
            get => m_selectedItem;
            set => UpdateProperty(ref m_selectedItem, value);
        }

        /// <summary>
        /// Channel settings are stored before the link details and name are copied, and the
        /// document is cleaned up only after that, just before the view closes with a positive
        /// result.
        /// </summary>
        private void ExecuteOk(object commandParameter)
        {
            StoreChannelSettings();
            DataStore.IsLinked = Document.IsLinked;
            DataStore.SourceDocumentMri = Document.SourceDocumentMri;
            DataStore.DocumentName = Document.Name;
            Document.CleanUp();
            View.Close(true);
        }

        /// <summary>
        /// Position is saved whenever it exists, but the document's channel settings are stored
        /// only while it is not busy.
        /// </summary>
        private void StoreChannelSettings()
        {
            Position?.Save();
            if (!Document.IsBusy)
                Document.StoreChannelSettings();
        }

        public AdditionalMetadataViewModel AdditionalMeta { get; private set; }
        public IEnumerable<ValueDescription<ExcelOutputOrder>> ExcelOrderOptions => CommonExcelValueDescriptions.AvailableOutputOrders.Wrap();
        public IEnumerable<ValueDescription<ExcelPeriodDateType>> ExcelPeriodDateTypes => CommonExcelValueDescriptions.AvailablePeriodDates.Wrap();

        /// <summary>
        /// Everything that loads later depends on the definition, so it is stored first; a null
        /// definition throws ArgumentNullException.
        /// </summary>
        public async Task Initialize(IDocumentDataStoreDefinition definition, [AllowNull] IOleObjectFacade oleObject, IExcelWindowFacade window, Mri source)
        {
            TaskUtilities.VerifyAccess();
            m_dataStore = definition ?? throw new ArgumentNullException(nameof(definition));

            var metaModel = m_resolver.Resolve<AdditionalMetadataViewModel>();
            // The flag passed is true when there is no OLE object.
            metaModel.Initialize(definition, oleObject == null, this);
            
            AdditionalMeta = metaModel;
            // The last argument tells the position view model whether the definition is new or
            // being created.
            Position = m_resolver.Resolve<DataStorePositionViewModel>().Initialize(definition, oleObject, window, definition.IsNew || definition.IsCreate);
            try
            {
                // A linked definition always loads from its source. Otherwise, a new definition or
                // one without XML first loads from the source, which fills DocumentXml; either way
                // the model is then rebuilt from DocumentXml.
                if (definition.IsLinked)
                {
                    // ConfigureAwait(true) resumes on the captured context, so the view model
                    // properties set afterwards change on that context.
                    await LoadSingleDocument(definition.SourceDocumentMri).ConfigureAwait(true);
                }
                else
                {
                    if (definition.IsNew || definition.DocumentXml == null)
                    {
                        await LoadSingleDocument(source).ConfigureAwait(true);
                    }

                    await LoadSingleDocument(definition.DocumentXml, null).ConfigureAwait(true);
                }

                // Read once the document has loaded; raising the change lets bound elements and
                // the replace-blank command see the new value.
                this.IsInternalUser = m_accountRoleSource.HasAccess("FeatureInternalTools");
                OnPropertyChanged(propertyName:nameof(IsInternalUser));

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Cleans up the current document before building its replacement from XML. The given
        /// channel state, if any, goes to the new document so earlier choices can be carried over,
        /// and a linked store also passes its source MRI.
        /// </summary>
        private async Task LoadSingleDocument(XDocument document, [MaybeNull] IReadOnlyCollection<ChannelViewModel> currentChannelState)
        {
            TaskUtilities.VerifyAccess();
            Document?.CleanUp();

            var viewModel  = m_resolver.Resolve<SingleDocumentViewModel>();
            var dataModel  = await m_dataLoader.LoadFromXml(document).ConfigureAwait(true);
            Mri sourceMri = null;
            if (m_dataStore.IsLinked)
                sourceMri = m_dataStore.SourceDocumentMri;
            
            viewModel.Initialize(m_dataStore, dataModel, sourceMri, currentChannelState);
            Document = viewModel;
        }

        /// <summary>
        /// Fetches the document XML from the given location and stores it and the file name in the
        /// data store before building the view model. Document and the data store are already
        /// replaced when a missing analysis raises the user error.
        /// </summary>
        private async Task LoadSingleDocument(Mri path)
        {
            TaskUtilities.VerifyAccess();
            var document  = await m_dataLoader.LoadDocumentXml(path).ConfigureAwait(true);
            var dataModel = await m_dataLoader.LoadFromXml(document).ConfigureAwait(true);

            m_dataStore.DocumentXml = document;
            m_dataStore.DocumentName = path.FileNameWithoutExtension;

            var viewModel = m_resolver.Resolve<SingleDocumentViewModel>();
            viewModel.Initialize(m_dataStore, dataModel, path, null);
            Document = viewModel;

            if (!Document.HasAnalysis)
            {
                throw new UserErrorException("Unable to find analysis in the document.");
            }
        }

        /// <summary>
        /// Before a new document becomes current, its fill-down handler gets the current
        /// SelectedItems and Items lists; setting the same instance does nothing.
        /// </summary>
        public SingleDocumentViewModel Document
        {
            get => m_document;
            set
            {
                if (value != m_document)
                {
                    value.FillDownHandler.SelectedItems = SelectedItems;
                    value.FillDownHandler.ControlItems  = Items;
                    m_document                          = value;

                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Opens the current document as an OLE object inside a temporary memory storage and shows
        /// the editing dialog modally. Afterwards it refreshes a linked source or reads back the
        /// edited content, then rebuilds the model from DocumentXml, carrying over the earlier
        /// channel state. Errors are reported, and the storage is always released.
        /// </summary>
        private void ExecuteEditEmbedded(object commandParameter)
        {
            Task UpdateModel(IReadOnlyCollection<ChannelViewModel> currentChannelState)
            {
                return LoadSingleDocument(m_dataStore.DocumentXml, currentChannelState);
            }

            var storage = BelnetorOleDocumentHelpers.CreateMemoryStorage();
            try
            {
                // The collection is captured before editing so UpdateModel can pass the earlier
                // channel state to the rebuilt document.
                var channelsState = Document.VisibleChannels;
                SaveToStorage(storage);
                var isLinked     = m_document.IsLinked;

                var oleObject    = BelnetorOleDocumentHelpers.LoadOleObject(storage, null);
                // Becomes 0 once DoVerb succeeds and returns to -1 after the normal close, so the
                // finally block closes the object only when an exception came in between.
                var doVerbResult = -1;
                try
                {
                    var childView  = m_resolver.Resolve<EditingEmbeddedDialogViewModel>();

                    // Marshal.ThrowExceptionForHR turns a failing HRESULT from DoVerb into an
                    // exception, which the outer handler reports.
                    Marshal.ThrowExceptionForHR(oleObject.DoVerb(
                        0, IntPtr.Zero, null, 0, IntPtr.Zero, new ZallaRen.WpfClient.Interop.ComTypes.OleRect(0, 0, 0, 0)
                    ));
                    doVerbResult = 0;

                    if (!isLinked)
                    {
                        // Host names are set only for embedded content; linked content keeps the
                        // source document's identity.
                        oleObject.SetHostNames("Excel add-in", Document.Name);
                    }

                    oleObject.SetClientSite(childView);
                    childView.Initialize(oleObject, storage, isLinked);
                    
                    m_dialogHost.ShowDialog((Window)childView.View);
                    
                    oleObject.Close(0);
                    oleObject.SetClientSite(null);
                    doVerbResult = -1;

                    if (isLinked && m_dataStore.SourceDocumentMri != null)
                    {
                        try
                        {
                            var sourceMri    = m_dataStore.SourceDocumentMri;
                            var loadSourceTask  = m_dataLoader.LoadDocumentXml(sourceMri);
                            this.m_progressTracker.ShowProgressTracker(loadSourceTask, null, "Refreshing document");
                            // Blocks until the source XML has loaded, while the progress tracker
                            // shows the task. A refresh failure is reported and editing carries on
                            // with the existing XML.
                            loadSourceTask.Wait();
                            m_dataStore.DocumentXml = loadSourceTask.Result;
                            m_dataStore.DocumentName = sourceMri.FileNameWithoutExtension;
                        }
                        catch (Exception refreshError)
                        {
                            m_errorSink.ReportUserError(refreshError);
                        }
                    }

                    // Linked documents are always reloaded; embedded ones only when the dialog
                    // reports changes. The non-short-circuit operator gives the same result as ||
                    // here, since both sides are plain booleans.
                    if (childView.IsDocumentDirty | isLinked)
                    {
                        if (!isLinked)
                        {
                            // Embedded edits are read back from the storage; linked documents
                            // already received fresh XML from the refresh step.
                            UpdateDataStore(storage);
                        }

                        var updateModel = UpdateModel(channelsState);
                        this.m_progressTracker.ShowProgressTracker(updateModel, null,
                            "Updating model");
                        // Blocks until the model rebuild finishes, so the window is reactivated on
                        // the new document.
                        updateModel.Wait();
                    }
                    
                    View.ActivateWindow();
                }
                finally
                {
                    if (doVerbResult == 0)
                    {
                        oleObject.SetClientSite(null);
                        oleObject.Close(1);
                    }

                    Marshal.ReleaseComObject(oleObject);
                }
            }
            catch (Exception exception)
            {
                m_errorSink.ReportError(exception, "Unable to load document.");
            }
            finally
            {
                Marshal.ReleaseComObject(storage);
            }
        }

        /// <summary>
        /// Stores the current channel settings before writing, then writes the format header and
        /// the XML content. Linked documents are saved as a single SourceMri element holding the
        /// source MRI in a CDATA section; embedded ones write the full document XML.
        /// </summary>
        private void SaveToStorage(ZallaRen.WpfClient.Interop.ComTypes.IStorage storage)
        {
            StoreChannelSettings();

            BelnetorOleDocumentHelpers.WriteFormatHeader(storage);

            using (var contentStream = new ComStream(BelnetorOleDocumentHelpers.CreateContentStream(storage)))
            {
                using (var writer = XmlWriter.Create(contentStream))
                {
                    XDocument root;
                    if (Document.IsLinked && m_dataStore.SourceDocumentMri != null)
                    {
                        var ns = XNamespace.Get("http://schemas.vendor.example/2021/linkeddocument");
                        root = new XDocument();
                        var sourceNrmId    = m_dataStore.SourceDocumentMri.ToString();
                        root.Add(new XElement(ns + "SourceMri", new XCData(sourceNrmId)));                        
                    }
                    else
                    {
                        root = m_dataStore.DocumentXml;
                    }

                    root.Save(writer);
                }
            }
        }

        /// <summary>
        /// Reads the XML back from the storage. Content that is only the SourceMri reference
        /// written by SaveToStorage is ignored; anything else replaces DocumentXml.
        /// </summary>
        private void UpdateDataStore(ZallaRen.WpfClient.Interop.ComTypes.IStorage storage)
        {
            using (var contentStream = new ComStream(BelnetorOleDocumentHelpers.OpenContentStream(storage)))
            {
                using (var reader = XmlReader.Create(contentStream))
                {
                    var root = XDocument.Load(reader);
                    if (root.Root.Name.LocalName == "SourceMri")
                    {
                        return;
                    }
                    
                    m_dataStore.DocumentXml = root;
                }
            }
        }

        /// <summary>
        /// Gathers metadata from included rows in visible order and skips blanks. A collapsed list
        /// adds every item of its list, while other rows add their own metadata only when it is not
        /// null; with no document the result is empty.
        /// </summary>
        ICollection<MetaAttributeCollection> IIncludedMetaProvider.GetIncludedMeta()
        {
            if(m_document == null)
                return Array.Empty<MetaAttributeCollection>();

            var metaCollections = new List<MetaAttributeCollection>();

            var visibleChannels = m_document.VisibleChannels.Where(a => a.IsIncluded);
            foreach (var visibleChannel in visibleChannels)
            {
                if(visibleChannel.IsBlank)
                    continue;

                if (visibleChannel.IsList && !visibleChannel.IsExpanded)
                {
                    var itemsInList = m_document.ListItems(visibleChannel.ListId);
                    foreach (var item in itemsInList)
                    {
                        var meta = item.Meta;
                        metaCollections.Add(meta);
                    }
                }
                else
                {
                    var meta = visibleChannel.Meta;
                    if (meta != null)
                        metaCollections.Add(meta);
                }
            }

            return metaCollections;
        }
        
        public IDropSource ColumnsDropSourceHandler { get; }
        public IDropTarget ColumnsDropTargetHandler { get; }
        ChannelViewModel IDragDropOwner<ChannelViewModel>.GetItemById(string id)
        {
            return Document.GetItemById(id);
        }

        int IDragDropOwner<ChannelViewModel>.GetTargetIndex(ChannelViewModel target, DropInsertLocation location)
        {
            // Dropping below a list header in grouped view targets the list's last row, so the
            // drop lands after the whole list rather than inside it.
            if (target.IsList && !Document.UseFlatListView && location == DropInsertLocation.Below)
            {
                return Document.VisibleChannels.LastIndexOf(c => c.ListId == target.ListId);
            }

            return Document.VisibleChannels.IndexOf(target);
        }

        ObservableCollection<ChannelViewModel> IDragDropOwner<ChannelViewModel>.Items => Document.VisibleChannels;
        ChannelViewModel IDragDropOwner<ChannelViewModel>.CurrentItem => SelectedItem;

        /// <summary>
        /// Drag and drop is allowed only between root rows, matching the root-only rule used for
        /// cut.
        /// </summary>
        bool IDragDropOwner<ChannelViewModel>.IsValidTarget(ChannelViewModel source, ChannelViewModel target)
        {
            return source.IsRoot && target.IsRoot;
        }

        void IDragDropOwner<ChannelViewModel>.OnDropped(ChannelViewModel target)
        {
            Document.OnDropped(target);
        }
         
        /// <summary>
        /// Clipboard payload used by cut and paste: an IsCut attribute plus one Channel element per
        /// id, kept in list order.
        /// </summary>
        private sealed class CopyPayload : IXmlLoadSave
        {
            public IList<string> ChannelIds { get; } = new List<string>();
            public bool          IsCut      { get; set; }

            public void LoadFromXml(XElement document)
            {
                // The IsCut attribute is read through AttributeOrThrow; ids are then appended
                // after any already in the list.
                IsCut = (bool)document.AttributeOrThrow("IsCut");

                foreach (var channel in document.Elements("Channel"))
                {
                    ChannelIds.Add((string)channel);
                }
            }

            public void SaveToXml(XElement document)
            {
                document.Add(new XAttribute("IsCut", IsCut));

                foreach (var channel in ChannelIds)
                {
                    document.Add(new XElement("Channel", channel));
                }
            }
        }
    }
}
