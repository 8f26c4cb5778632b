/*
 * Abstract view model behind the settings panels that edit the ordered list of series calculation
 * settings in a data store definition. Init stores the DataStoreDefinitionViewModel and its
 * definition, and it listens weakly to the entity collection so that HasRevisions and the
 * discontinued and alternative series lists are recomputed after each change. The commands for
 * cut, copy, paste, inserting blank rows, delete, move, revision history, series information and
 * title regeneration all read or change DataStoreDefinition.Entities. Any command that reorders
 * the list then renumbers DisplayIndex through SetDisplayIndexes. Init must run before any
 * command, because the commands dereference DataStoreDefinitionViewModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using Belnetor.Excel.Core;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Modules.Common;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;

using ZallaRen.WpfClient.Infrastructure;
using Belnetor.Excel;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// View model for settings panels for manipulating how the processing type is being applied to the selected series
    /// </summary>
    public abstract partial class ProcessingTypeSettingsViewModel : OutputSetting, ISettingsViewModel, IIncludedMetaProvider, IWeakEventListener
    {
        #region Constants

        /// <summary>
        /// Name of the custom clipboard format in which Cut and Copy store the list of channel ids,
        /// next to the plain-text series names.
        /// </summary>
        public const string QuanovelExcelAddinChannelIdList = "GarderenExcelChannelIdList";

        #endregion Constants

        #region Fields

        private readonly Core.EmbeddedDataStore.ICustomTitleGenerator m_customTitle;
        private readonly IExchangeRateProvider m_exchangeRateProvider;
        private readonly IExcelEntityInformationController m_entityInformationController;
        private readonly IOutputSettings m_outputSettings;
        private readonly IErrorSink m_errorSink;
        private readonly ZallaRen.WpfClient.Modules.ExcelProvider.IClipboardConfigurationHandler m_clipboardConfigurationHandler;
        private readonly ZallaRen.Settings2.ISettingsRepository m_settingsRepository;
        private readonly IAccountRoleSourceFacade m_accessProvider;
        /// <summary>
        /// Set in Init. While it is null, RefreshDiscontinued, RefreshAlternatives and HasRevisions
        /// all report that there is nothing to show.
        /// </summary>
        private IDataStoreDefinition m_definition;

        /// <summary>
        /// Generates UsesDiscontinuedSeries, which RefreshDiscontinued sets to true exactly when
        /// UnsuppressedDiscontinuedSeries is non-empty.
        /// </summary>
        [ObservableProperty]
        private bool m_usesDiscontinuedSeries;
        /// <summary>
        /// Starts as an empty array so that bindings never see null before Init runs.
        /// </summary>
        [ObservableProperty]
        private IReadOnlyList<string> m_unsuppressedDiscontinuedSeries = Array.Empty<string>();

        /// <summary>
        /// Generates UsesAlternativeSeries, which RefreshAlternatives keeps in step with
        /// UnsuppressedAlternativeSeries.
        /// </summary>
        [ObservableProperty]
        private bool m_usesAlternativeSeries;
        [ObservableProperty]
        private IReadOnlyList<string> m_unsuppressedAlternativeSeries = Array.Empty<string>();

        #endregion Fields

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="errorSink"></param>
        /// <param name="dependencies"></param>
        protected ProcessingTypeSettingsViewModel(IErrorSink errorSink, ProcessingTypeSettingsDependencies dependencies)
        {
            // Setting readonly attributes as they are only retrieved from here
            m_customTitle = dependencies.CustomTitleGenerator;
            // ControlState is get-only, so this is its only assignment.
            ControlState = dependencies.SelectSeriesBrowserState;
            m_exchangeRateProvider = dependencies.ExchangeRateProvider;
            m_entityInformationController = dependencies.EntityInformationController;
            m_outputSettings = dependencies.OutputSettings;

            m_errorSink = errorSink;
            m_clipboardConfigurationHandler = dependencies.ClipboardConfigurationHandler;
            m_settingsRepository = dependencies.SettingsRepository;

            this.Resolver = dependencies.Resolver;
            m_accessProvider = dependencies.AccountRoleSource;

            this.AddSeriesWithRevisionsProvider = dependencies.AddSeriesWithRevisionsProviderViewModel;
            // The revisions provider is optional. When it is null, no extra revision options are
            // wired up.
            if (this.AddSeriesWithRevisionsProvider != null)
            {
                // For each primary name the provider offers two extra choices, Default (use the
                // vintage setting) and Head. Both are built with a null second argument.
                this.AddSeriesWithRevisionsProvider.AdditionalOptionsFunc = primaryName => new[] {
                    ValueDescription.Create<EntityIdentifier>(new AdditionalRevisionOption(primaryName, null, AdditionalRevisionOptionKind.IndicatesVintageRevision), "Default", "Use setting for vintage, if available, for this series"),
                    ValueDescription.Create<EntityIdentifier>(new AdditionalRevisionOption(primaryName, null, AdditionalRevisionOptionKind.IndicatesHeadRevision), "Head", "Always use head revision for this series")
                };
                // The provider gets its current series name from GetSelectedSeries, so only a
                // first selected item whose source series has revisions yields a name.
                this.AddSeriesWithRevisionsProvider.Initialize(list => GetSelectedSeries(list));
            }

            // Try to get it right away from the global
            if (!m_accessProvider!.IsReady)
            {
                m_accessProvider.UserRoleChanged += this.HandleUserRoleChanged!;
            }
            else
            {
                // Access to "FeatureRevisions" is what CanExecuteShowHistory checks first.
                HasAccessToRevisions = m_accessProvider.HasAccess("FeatureRevisions");
            }
        }

        public abstract void SaveSettings();

        public abstract bool IsAnalysisCapable
        {
            get;
        }

        /// <summary>
        /// Setting HasAccessToRevisions also re-queries ShowRevisionHistoryCommand, through the
        /// NotifyCanExecuteChangedFor attribute on its field.
        /// </summary>
        private void HandleUserRoleChanged(object sender, EventArgs e)
        {
            HasAccessToRevisions = m_accessProvider.HasAccess("FeatureRevisions");
        }

        public void EvaluateDiscontinuedSeries()
        {
            RefreshDiscontinued();
        }

        /// <summary>
        /// Collects the entities marked IsDiscontinued whose PrimaryName is not in the suppressed
        /// list. Names that differ only in case are collapsed, keeping the first one: discontinued
        /// "ABC" and "abc" give ["ABC"] and UsesDiscontinuedSeries becomes true.
        /// </summary>
        protected void RefreshDiscontinued()
        {
            if (m_definition == null)
            {
                UnsuppressedDiscontinuedSeries = Array.Empty<string>();
                UsesDiscontinuedSeries = false;
                return;
            }

            var suppressed = m_definition.SuppressedDiscontinuedSeries;
            UnsuppressedDiscontinuedSeries = m_definition.Entities
                .Where(a => a.IsDiscontinued && !suppressed.Contains(a.PrimaryName))
                .Select(a => a.PrimaryName)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            UsesDiscontinuedSeries = UnsuppressedDiscontinuedSeries.Count > 0;
        }

        /// <summary>
        /// Same rule as RefreshDiscontinued, applied to entities with HasAlternatives and to the
        /// suppressed alternatives list.
        /// </summary>
        protected void RefreshAlternatives()
        {
            if (m_definition == null)
            {
                UnsuppressedAlternativeSeries = Array.Empty<string>();
                UsesAlternativeSeries = false;
                return;
            }

            var suppressed = m_definition.SuppressedAlternativeSeries;
            UnsuppressedAlternativeSeries = m_definition.Entities
                .Where(a => a.HasAlternatives && !suppressed.Contains(a.PrimaryName))
                .Select(a => a.PrimaryName)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            UsesAlternativeSeries = UnsuppressedAlternativeSeries.Count > 0;
        }

        public void EvaluateAlternativeSeries()
        {
            RefreshAlternatives();
        }

        /// <summary>
        /// Looks only at the first item in the list. It returns null for a null or empty list, for
        /// an item that is not a SeriesCalculationSetting, for a missing SourceSeries, or for a
        /// source series without revisions.
        /// </summary>
        private static string GetSelectedSeries(IList list)
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }

            var item = list[0] as SeriesCalculationSetting;
            if (item == null || item.SourceSeries == null || !item.SourceSeries.HasRevisions)
            {
                return null;
            }

            return item?.PrimaryName;
        }

        /// <summary>
        /// Exposes the provider for adding series with revisions.
        /// </summary>
        public AddSeriesWithRevisionsProviderViewModel AddSeriesWithRevisionsProvider { get; }

        /// <summary>
        /// Used to resolve the revision history controller each time the command runs.
        /// </summary>
        protected IResolver Resolver { get; }

        #region Command handlers

        /// <summary>
        /// Enabled by CanExecuteShowHistory, which receives the same selection list as its
        /// parameter.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteShowHistory))]
        private void ShowRevisionHistory(IList commandParameter)
        {
            // Returns the first non-blank SeriesCalculationSetting in the selection. Items of any
            // other type are skipped.
            string GetPrimaryName()
            {
                foreach (var item in commandParameter)
                {
                    if (item is SeriesCalculationSetting settings && !settings.IsBlank)
                    {
                        return settings.PrimaryName;
                    }
                }

                return null;
            }

            var name = GetPrimaryName();
            // With no non-blank selection the command does nothing.
            if (name != null)
            {
                // The controller is resolved on each call, and the dialog is opened with false as
                // its second argument.
                var controller = this.Resolver.Resolve<ISeriesRevisionHistoryController>();
                controller.ShowDialogForSeries(name, false);
            }
        }

        /// <summary>
        /// Generates HasAccessToRevisions. Each change raises CanExecuteChanged on
        /// ShowRevisionHistoryCommand.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(ShowRevisionHistoryCommand))]
        private bool m_hasAccessToRevisions;

        /// <summary>
        /// Enabled only when revision access is granted, the selection is not null, and at least
        /// one non-blank selected setting has Meta that reports revisions.
        /// </summary>
        private bool CanExecuteShowHistory(IList commandParameter)
        {
            if (!HasAccessToRevisions)
            {
                return false;
            }

            // If commandParameter is null we have focus on a datagrid but nothing is selected.
            if (commandParameter == null)
            {
                return false;
            }

            // If any selected series has revisions there is a history
            foreach (var item in commandParameter)
            {
                if (item is SeriesCalculationSetting setting && !setting.IsBlank && setting.Meta.HasRevisions())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Acts only when the parameter is a RoutedEventArgs. Any exception from the paste helper
        /// is reported to the user rather than thrown.
        /// </summary>
        [RelayCommand]
        private void CellReferencePaste(object commandParameter)
        {
            try
            {
                var args = commandParameter as RoutedEventArgs;
                if (args == null)
                {
                    return;
                }

                Common.PasteCellReferenceHelper.HandlePaste(m_clipboardConfigurationHandler, m_settingsRepository, args);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportUserError(ex, "Unable to interpret clipboard data");
            }
        }

        /// <summary>
        /// Marks the selected rows as cut and places their names and ids on the clipboard. The rows
        /// themselves stay in Entities.
        /// </summary>
        [RelayCommand]
        private void Cut(IList selected) // bound from UI
        {
            if (selected == null || selected.Count == 0)
            {
                return;
            }

            var plainText = new StringBuilder();
            var channelIds = new List<string>();

            // Reverse these so that when we iterate in reverse order we get the same clipboard list as before
            var reverseData = selected.Cast<SeriesCalculationSetting>().OrderByDescending(a => a.DisplayIndex);

            foreach (var item in reverseData)
            {
                item.IsBeingCut = true;

                channelIds.Add(item.Id);

                // A blank row still adds an empty line, so the text lines stay aligned one to one
                // with the channel ids.
                if (!item.IsBlank)
                {
                    plainText.Append(item.PrimaryName);
                }

                plainText.AppendLine();
            }

            // Remove last line-ending
            if (plainText.Length >= 2)
            {
                plainText.Length -= 2;
            }

            // UnicodeText lets other applications paste the names, while the custom format carries
            // the ids for pasting within the add-in.
            var dataObj = new DataObject();
            dataObj.SetData(DataFormats.UnicodeText, plainText.ToString());
            dataObj.SetData(QuanovelExcelAddinChannelIdList, channelIds);
            ClipboardUtilities.SetClipboardDataObject(dataObj, m_errorSink);
        }

        /// <summary>
        /// Inserts a blank row after the reference row, or appends it when the reference row is
        /// last. With three rows and the reference at index 2, the index becomes 3, which equals
        /// Count, so the row is added at the end.
        /// </summary>
        [RelayCommand]
        private void InsertBlankBelow(object commandParameter)
        {
            if (!(commandParameter is SeriesCalculationSetting referenceCalculation))
            {
                return;
            }

            var newCalculation = new SeriesCalculationSetting()
            {
                IsBlank = true
            };

            var list = DataStoreDefinitionViewModel.DataStoreDefinition.Entities;
            int index = list.IndexOf(referenceCalculation) + 1;
            if (index >= list.Count)
            {
                list.Add(newCalculation);
            }
            else
            {
                list.Insert(index, newCalculation);
            }

            // Renumbering keeps DisplayIndex equal to list position, which Cut and Copy depend on
            // when they sort.
            SetDisplayIndexes(list);
        }

        /// <summary>
        /// Assigns DisplayIndex 0 to Count-1 in list order. An empty list is left as it is.
        /// </summary>
        public static void SetDisplayIndexes(IList<SeriesCalculationSetting> source)
        {
            for (var i = 0; i < source.Count; i++)
            {
                source[i].DisplayIndex = i;
            }
        }

        /// <summary>
        /// Inserts a blank row at the reference row's index, which pushes the reference row down by
        /// one.
        /// </summary>
        [RelayCommand]
        private void InsertBlankAbove(object commandParameter)
        {
            if (!(commandParameter is SeriesCalculationSetting referenceCalculation))
            {
                return;
            }

            var newCalculation = new SeriesCalculationSetting()
            {
                IsBlank = true
            };
            var list = DataStoreDefinitionViewModel.DataStoreDefinition.Entities;
            int index = list.IndexOf(referenceCalculation);
            list.Insert(index, newCalculation);
            SetDisplayIndexes(list);
        }

        [RelayCommand]
        private void Delete(IList selectedItems)
        {
            // If nothing is selected we don't want to do anything
            if (selectedItems == null || selectedItems.Count == 0)
            {
                return;
            }

            // The selection is copied first, so that removing items from Entities, which can
            // update the bound selection, does not change the list being iterated.
            List<SeriesCalculationSetting> toBeDeleted = new List<SeriesCalculationSetting>(selectedItems.Count);
            foreach (SeriesCalculationSetting calc in selectedItems)
            {
                toBeDeleted.Add(calc);
            }

            var collection = DataStoreDefinitionViewModel.DataStoreDefinition.Entities;
            foreach (var calculation in toBeDeleted)
            {
                // Remove ignores items that are not in the collection, so duplicates or stale
                // selections do no harm.
                collection.Remove(calculation);
            }

            SetDisplayIndexes(collection);
        }

        /// <summary>
        /// Copies five output options from the current definition into the shared output settings.
        /// Derived panels may override this.
        /// </summary>
        [RelayCommand]
        protected virtual void SaveOutputSettings()
        {
            var dataStore = DataStoreDefinitionViewModel.DataStoreDefinition;

            m_outputSettings.PeriodDateType = dataStore.PeriodDateType;
            m_outputSettings.OutputOrder = dataStore.OutputOrder;
            m_outputSettings.MissingValueOutput = dataStore.ExcelMissingValueOutput;
            m_outputSettings.TitleAsLink = dataStore.TitlesAsLink;
            m_outputSettings.OutputOrientation = dataStore.OutputOrientation;
        }

        protected IOutputSettings OutputSettings => m_outputSettings;

        #endregion Command handlers

        #region Properties

        /// <summary>
        /// Gets or sets the selected items in the view
        /// </summary>
        public IList SelectedItems
        {
            get;
            set;
        }

        public ISelectSeriesBrowserState ControlState
        {
            get;
        }

        /// <summary>
        /// Gets or sets Title for the data store
        /// </summary>
        [ObservableProperty]
        private string m_commonTitle;

        /// <summary>
        /// Gets a list of Currency item sources to display in the combobox
        /// </summary>
        public ICollectionView Currencies
        {
            get
            {
                var collectionView = CollectionViewSource.GetDefaultView(this.CurrencyList);
                if (collectionView.GroupDescriptions.Count == 0)
                {
                    collectionView.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
                }

                return collectionView;
            }
        }

        private ObservableCollection<ExchangeRateCurrencyInformation> m_currencyList;

        /// <summary>
        /// On first access, creates the collection with a "None" entry and starts the asynchronous
        /// load. Later reads return the same collection, which fills in as the currencies arrive.
        /// </summary>
        private IEnumerable<ExchangeRateCurrencyInformation> CurrencyList
        {
            get
            {
                if (m_currencyList == null)
                {
                    m_currencyList = new ObservableCollection<ExchangeRateCurrencyInformation>
                    {
                        new ExchangeRateCurrencyInformation("None", "No conversion", "No currency conversion", "Major")
                    };
                    LoadCurrencies(m_currencyList);
                }

                return m_currencyList;
            }
        }

        /// <summary>
        /// Runs as fire-and-forget. Currencies are appended to the collection that the view is
        /// bound to, and failures are reported to the user instead of propagating.
        /// </summary>
        private async void LoadCurrencies(ObservableCollection<ExchangeRateCurrencyInformation> target)
        {
            try
            {
                var currencies = await m_exchangeRateProvider.GetAllCurrenciesAsync(CachePreference.DownloadIfExpired, CancellationToken.None);
                foreach (var item in currencies.Values)
                {
                    target.Add(item);
                }
            }
            catch (Exception ex)
            {
                m_errorSink.ReportUserError(ex, "Unable to load currencies");
            }
        }

        /// <summary>
        /// Gets the Data store definition view model
        /// </summary>
        public DataStoreDefinitionViewModel DataStoreDefinitionViewModel
        {
            get; private set;
        }

        #endregion Properties

        /// <summary>
        /// Throws on a null argument. The weak listener keeps the entity collection from holding
        /// this view model alive. If Entities does not raise collection changes, the lists refresh
        /// only through the Evaluate methods.
        /// </summary>
        public virtual void Init(DataStoreDefinitionViewModel dataStoreDefinitionViewModel, bool isCreate)
        {
            ArgumentNullExceptionEx.ThrowIfNull(dataStoreDefinitionViewModel, nameof(dataStoreDefinitionViewModel));

            DataStoreDefinitionViewModel = dataStoreDefinitionViewModel;
            m_definition = dataStoreDefinitionViewModel.DataStoreDefinition;

            var collection = m_definition?.Entities as INotifyCollectionChanged;
            if (collection != null)
            {
                CollectionChangedEventManager.AddListener(collection, this);
            }
            OnPropertyChanged(nameof(HasRevisions));
            RefreshDiscontinued();
            RefreshAlternatives();
        }

        /// <summary>
        /// Re-raises HasRevisions so that bindings re-read it after external changes to the
        /// revisions.
        /// </summary>
        void ISettingsViewModel.EvaluateIncludedRevisions()
        {
            OnPropertyChanged(nameof(HasRevisions));
        }

        /// <summary>
        /// Gets if HasRevision is True
        /// </summary>
        public bool HasRevisions
        {
            get
            {
                var data = m_definition;
                if (data == null)
                {
                    return false;
                }

                return data.Entities.Any(a => a.Revision.HasValue);
            }
        }

        #region EntityMover Methods

        /// <summary>
        /// Each collection change refreshes all three derived states. Returning false for other
        /// event managers tells WPF that the event was not handled.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                OnPropertyChanged(nameof(HasRevisions));
                RefreshDiscontinued();
                RefreshAlternatives();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the selected entities index
        /// </summary>
        public int SelectedEntityIndex
        {
            get { return DataStoreDefinitionViewModel.SelectedIndex; }
        }

        /// <summary>
        /// Moving up is done by taking the row above and reinserting it at the selected index. With
        /// [A,B,C] and B selected at 1, A is removed, giving [B,C], then inserted at 1, giving
        /// [B,A,C].
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanEntityMoveUp))]
        private void MoveEntityUp()
        {
            var selectedIndex = DataStoreDefinitionViewModel.SelectedIndex;
            if (selectedIndex < 0)
            {
                return;
            }

            MoveEntity(selectedIndex - 1, selectedIndex);
        }

        /// <summary>
        /// Enabled only when the selected row is not the first and exactly one item is selected.
        /// </summary>
        private bool CanEntityMoveUp() => DataStoreDefinitionViewModel.SelectedIndex > 0 && this.SelectedItems.Count == 1;

        /// <summary>
        /// With [A,B,C] and B selected at 1, C is removed from 2 and inserted at 1, giving [A,C,B].
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanEntityMoveDown))]
        private void MoveEntityDown()
        {
            var selectedIndex = DataStoreDefinitionViewModel.SelectedIndex;
            if (selectedIndex < 0)
            {
                return;
            }

            MoveEntity(selectedIndex + 1, selectedIndex);
        }

        /// <summary>
        /// Enabled only when there is a row below the selection and exactly one item is selected.
        /// </summary>
        private bool CanEntityMoveDown() =>
            SelectedEntityIndex + 1 < DataStoreDefinitionViewModel.DataStoreDefinition.Entities.Count && this.SelectedItems.Count == 1;

        /// <summary>
        /// Builds the same two clipboard formats as Cut, but without flagging the rows. It appends
        /// every PrimaryName, blanks included, and keeps the trailing line ending.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDoCopy))]
        private void Copy()
        {
            var plainText = new StringBuilder();
            var channelIds = new List<string>();

            // Reverse these so that when we iterate in reverse order we get the same clipboard list as before
            var reverseData = SelectedItems
                .Cast<SeriesCalculationSetting>()
                .OrderByDescending(a => a.DisplayIndex);

            foreach (var item in reverseData)
            {
                plainText.AppendLine(item.PrimaryName);
                channelIds.Add(item.Id);
            }

            var dataObj = new DataObject();
            dataObj.SetData(DataFormats.UnicodeText, plainText.ToString());
            dataObj.SetData(QuanovelExcelAddinChannelIdList, channelIds);
            ClipboardUtilities.SetClipboardDataObject(dataObj, m_errorSink);
        }

        /// <summary>
        /// Enabled whenever any row is selected.
        /// </summary>
        private bool CanDoCopy() => SelectedEntityIndex > -1;

        #endregion EntityMover Methods

        #region Command Methods

        [RelayCommand]
        private void TitleModeChanged()
        {
            RegenerateTitles();
        }

        /// <summary>
        /// Removes the item at oldIndex and reinserts it at newIndex. If either index is outside 0
        /// to Count-1, the list is left unchanged.
        /// </summary>
        public void MoveEntity(int oldIndex, int newIndex)
        {
            IList<SeriesCalculationSetting> list = DataStoreDefinitionViewModel.DataStoreDefinition.Entities;
            if (newIndex < 0 || newIndex >= list.Count)
            {
                return;
            }

            if (oldIndex < 0 || oldIndex >= list.Count)
            {
                return;
            }

            var item = list[oldIndex];
            list.RemoveAt(oldIndex);
            list.Insert(newIndex, item);

            SetDisplayIndexes(list);
        }

        /// <summary>
        /// When the parameter is not a setting, it falls back to the entity at SelectedEntityIndex.
        /// Information is shown only when that entity has Meta.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteSeriesInformation))]
        private void SeriesInformation(object commandParameter)
        {
            var selectedItem = commandParameter as SeriesCalculationSetting;

            if (selectedItem == null)
            {
                selectedItem = this.DataStoreDefinitionViewModel.DataStoreDefinition.Entities[SelectedEntityIndex];
            }

            var metaAttributes = selectedItem.Meta;
            if (metaAttributes != null)
            {
                m_entityInformationController.ShowInformation(metaAttributes);
            }
        }

        /// <summary>
        /// A separate command for the button that reuses the same action and enable rule.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteSeriesInformation))]
        private void SeriesInformationButton(object commandParameter)
        {
            SeriesInformation(commandParameter);
        }

        /// <summary>
        /// Disabled for an empty list, when there is neither a parameter item nor a CurrentItem,
        /// and for blank rows or rows with errors. Note that this fallback uses CurrentItem, while
        /// execution uses SelectedEntityIndex.
        /// </summary>
        private bool CanExecuteSeriesInformation(object commandParameter)
        {
            if (this.DataStoreDefinitionViewModel.DataStoreDefinition.Entities.Count == 0)
            {
                return false;
            }

            var selectedItem = commandParameter as SeriesCalculationSetting;

            if (selectedItem == null)
            {
                selectedItem = this.DataStoreDefinitionViewModel.CurrentItem;

                if (selectedItem == null)
                {
                    return false;
                }
            }

            if (selectedItem.IsBlank)
            {
                return false;
            }

            if (selectedItem.HasError)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The generator's unique titles are assigned in order to the non-blank entities only. For
        /// [X, blank, Y] with titles [t0, t1], X gets t0 and Y gets t1, and the common title goes
        /// to CommonTitle.
        /// </summary>
        public void RegenerateTitles()
        {
            var result = this.m_customTitle.GetTitles(this.DataStoreDefinitionViewModel.DataStoreDefinition);

            var nonBlanks = this.DataStoreDefinitionViewModel.DataStoreDefinition.Entities.Where(a => !a.IsBlank).ToArray();

            for (int i = 0; i < result.UniqueTitles.Count; i++)
            {
                nonBlanks[i].Title = result.UniqueTitles[i];
            }

            this.CommonTitle = result.CommonTitle;
        }

        #endregion Command Methods

        /// <summary>
        /// A change to SelectedEntityIndex re-queries both series information commands, because
        /// their fallback item depends on the selection.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.PropertyName == nameof(SelectedEntityIndex))
            {
                SeriesInformationCommand.NotifyCanExecuteChanged();
                SeriesInformationButtonCommand.NotifyCanExecuteChanged();
            }
        }

        #region [ Data Source ]

        /// <summary>
        /// The shared output order choices, wrapped for binding to a combo box.
        /// </summary>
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
        /// Collects the Meta of every non-blank entity in list order. Blank rows contribute
        /// nothing.
        /// </summary>
        public ICollection<MetaAttributeCollection> GetIncludedMeta()
        {
            var results = new List<MetaAttributeCollection>();
            foreach (SeriesCalculationSetting setting in this.DataStoreDefinitionViewModel.DataStoreDefinition.Entities)
            {
                if (!setting.IsBlank)
                {
                    results.Add(setting.Meta);
                }
            }

            return results;
        }

        #endregion [ Data Source ]
    }
}
