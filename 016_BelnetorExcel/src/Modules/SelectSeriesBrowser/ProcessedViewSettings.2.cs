/*
 * Backs the settings view for a processed data store definition, where the user edits series
 * calculation entities, the vintage and the calendar merge mode. Init must run before most members
 * are used, because they read the definition and the fill-down handler that Init sets up. The
 * merge mode list always holds three standard modes and adds the day-mask modes only when the
 * definition has a regular weekly frequency. Choosing a mode writes either DayMask or MergeMode
 * back to the definition. Weak listeners on Frequency and FrequencyMode refresh the merge mode
 * bindings and relabel the full-range mode whenever the calendar changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Modules.SeriesAnalysisEditor;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System.Collections.Specialized;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// View model for Processed view type.
    /// </summary>
    public sealed class ProcessedViewSettings : ProcessingTypeSettingsViewModel, IWeakEventListener
    {
        /// <summary>
        /// Opens the analysis editor for a row picked through EditAnalysisCommand.
        /// </summary>
        private readonly ISeriesAnalysisEditorController m_analysisController;

        /// <summary>
        /// Extra day-mask choices, listed only when CanSelectMergeMode is true; picking one stores
        /// its Weekdays value in the definition's DayMask.
        /// </summary>
        private static readonly ValueDescription<Weekdays>[] DayMaskMergeModes = new ValueDescription<Weekdays>[]
        {
            ValueDescription.Create(Weekdays.WeekSevenDays, "Mon-Sun", "All days of the week"),
            ValueDescription.Create(Weekdays.WeekdaysWeekEndFriday, "Sat-Thu", "Weekend on Friday"),
            ValueDescription.Create(Weekdays.WeekdaysWeekEndThursdayFriday, "Sat-Wed", "Weekend on Thursday and Friday"),
            ValueDescription.Create(Weekdays.WeekdaysWeekEndFridaySaturday, "Sun-Thu", "Weekend on Friday and Saturday"),
            ValueDescription.Create(Weekdays.WeekdaysWeekEndFridaySunday, "Mon-Thu+Sat", "Weekend on Friday and Sunday"),
        };

        /// <summary>
        /// Kept per instance rather than static because UpdateMergeModeDescriptions replaces the
        /// description of element 2 in place, so the FullRange entry must stay at index 2.
        /// </summary>
        private readonly ValueDescription<SeriesCalendarMergeMode>[] m_standardMergeModes = new[]
        {
            ValueDescription.Create(SeriesCalendarMergeMode.ContainsData, "Any series", "Include points in time where there is data in any series"),
            ValueDescription.Create(SeriesCalendarMergeMode.Matches, "All series", "Include points in time where there is data in all series"),
            ValueDescription.Create(SeriesCalendarMergeMode.FullRange, "All points", "Include all points in time according to the frequency"),
        };

        /// <summary>
        /// The two labels UpdateMergeModeDescriptions swaps onto the FullRange entry: weekly
        /// calendars get the Mon-Fri wording, all others get "All points".
        /// </summary>
        private static readonly DescriptionWithHelpText AllPointsDescription = new DescriptionWithHelpText("All points", "Include all points in time according to the frequency");
        private static readonly DescriptionWithHelpText NormalWeekDescription = new DescriptionWithHelpText("Mon-Fri", "Weekend on Saturday and Sunday");

        /// <summary>
        /// Assigned in Init and null until then, so the commands, Vintage, SelectedMergeMode and
        /// CanSelectMergeMode throw NullReferenceException if used earlier.
        /// </summary>
        private IDataStoreDefinition m_definition;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessedViewSettings"/> class.
        /// </summary>
        /// <param name="titleGenerator">The title generator.</param>
        /// <param name="exchangeRateProvider">The exchange rate provider.</param>
        /// <param name="selectSeriesBrowserState">The select series browser state.</param>
        /// <param name="entityInformationController">The entity information controller.</param>
        /// <param name="basketState">The basket state.</param>
        /// <param name="analysisController">The analysis controller.</param>
        /// <param name="outputSettings">The output settings.</param>
        /// <param name="errorSink">The error sink.</param>
        /// <param name="resolver">The resolver.</param>
        /// <param name="clipboardConfigurationHandler">The clipboard configuration handler.</param>
        /// <param name="settingsRepository">The settings repository.</param>
        /// <param name="accountRoleSource">The account role source.</param>
        /// <param name="addSeriesWithRevisionsProviderViewModel">The add series with revisions provider view model.</param>
        public ProcessedViewSettings(ICustomTitleGenerator titleGenerator, IExchangeRateProvider exchangeRateProvider, ISelectSeriesBrowserState selectSeriesBrowserState, IExcelEntityInformationController entityInformationController, IEntityBasketState basketState, ISeriesAnalysisEditorController analysisController, IOutputSettings outputSettings, IErrorSink errorSink, IResolver resolver, IClipboardConfigurationHandler clipboardConfigurationHandler, ISettingsRepository settingsRepository, IAccountRoleSourceFacade accountRoleSource, AddSeriesWithRevisionsProviderViewModel addSeriesWithRevisionsProviderViewModel)
            : base(titleGenerator, exchangeRateProvider, selectSeriesBrowserState, entityInformationController, outputSettings, errorSink, clipboardConfigurationHandler, settingsRepository, resolver, accountRoleSource, addSeriesWithRevisionsProviderViewModel)
        {
            BasketState = basketState;

            m_analysisController = analysisController;
            // Both handlers reach the definition, so the commands only work after Init.
            EditAnalysisCommand = new DelegateCommand<SeriesCalculationSetting>(ExecuteEditAnalysisCommand);
            AddBlankItemCommand = new DelegateCommand<object>(ExecuteAddBlankEntity);
        }

        /// <summary>
        /// DisplayIndex is taken before the add, so with three entities the blank row gets index 3
        /// and sits after the existing rows.
        /// </summary>
        private void ExecuteAddBlankEntity(object obj)
        {
            var addedEntity = new SeriesCalculationSetting
            {
                IsBlank = true,
                DisplayIndex = m_definition.Entities.Count,
            };
            m_definition.Entities.Add(addedEntity);
        }

        /// <summary>
        /// The base output settings are saved first, then the additional metadata state, which is
        /// skipped when Init resolved no metadata view model.
        /// </summary>
        protected override void ExecuteSaveOutputSettings(object value)
        {
            base.ExecuteSaveOutputSettings(value);

            AdditionalMeta?.SaveState();
        }

        /// <summary>
        /// Gets the add blank item command.
        /// </summary>
        public ICommand AddBlankItemCommand { get; }

        /// <summary>
        /// Gets an addtional-meta view model if available.
        /// </summary>
        public AdditionalMetadataViewModel AdditionalMeta { get; private set; }

        /// <summary>
        /// Created in Init over the definition's entities and fed the grid selection through the
        /// CurrentlySelectedItems setter.
        /// </summary>
        public AnalysisFillDownHandler FillDownHandler { get; private set; }

        /// <summary>
        /// Gets the edit analysis command.
        /// </summary>
        public ICommand EditAnalysisCommand { get; }

        private void ExecuteEditAnalysisCommand(SeriesCalculationSetting commandParameter)
        {
            // Null parameters and blank placeholder rows have no analysis to edit, so they are
            // ignored.
            if (commandParameter == null || commandParameter.IsBlank) return;

            var titleMode = DataStoreDefinitionViewModel.DataStoreDefinition.TitleMode;
            m_analysisController.EditAnalysis(commandParameter, titleMode);
        }

        /// <summary>
        /// Gets or sets the vintage.
        /// </summary>
        public DateTimeOffset? Vintage
        {
            get { return m_definition.Vintage; }
            set
            {
                // Nothing happens when the value is unchanged. Otherwise the definition and the
                // data store view model are updated, and change notifications go out for Vintage
                // and HasRevisions.
                if (value != m_definition.Vintage)
                {
                    m_definition.Vintage = value;
                    DataStoreDefinitionViewModel.OnVintageChanged(value);

                    OnPropertyChanged("Vintage");
                    OnPropertyChanged("HasRevisions");
                }
            }
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="dataStoreDefinitionViewModel">The data store definition view model.</param>
        /// <param name="isCreate">if set to <c>true</c> [is create].</param>
        public override void Init(DataStoreDefinitionViewModel dataStoreDefinitionViewModel, bool isCreate)
        {
            ArgumentNullExceptionEx.ThrowIfNull(dataStoreDefinitionViewModel, "dataStoreDefinitionViewModel");
            
            // The definition is stored before base.Init and before the listeners and metadata are
            // set up, so everything after this line can read it.
            m_definition = dataStoreDefinitionViewModel.DataStoreDefinition;
            base.Init(dataStoreDefinitionViewModel, isCreate);

            // The weak event manager lets the definition raise events without holding this view
            // model alive; only Frequency and FrequencyMode changes are delivered to
            // ReceiveWeakEvent.
            if (m_definition is INotifyPropertyChanged notifier)
            {
                PropertyChangedEventManager.AddListener(notifier, this, nameof(IDataStoreDefinition.Frequency));
                PropertyChangedEventManager.AddListener(notifier, this, nameof(IDataStoreDefinition.FrequencyMode));
            }

            // initialize AdditionalMeta
            var meta = Resolver.Resolve<AdditionalMetadataViewModel>();
            // Resolve may yield null; AdditionalMeta then stays null, and
            // ExecuteSaveOutputSettings tolerates that with its null-conditional call.
            if (meta != null)
            {
                meta.Initialize(dataStoreDefinitionViewModel.DataStoreDefinition, isCreate, this);
                AdditionalMeta = meta;
            }

            FillDownHandler = new AnalysisFillDownHandler(dataStoreDefinitionViewModel.DataStoreDefinition.Entities);

            // Sets the FullRange label to match the frequency the definition starts with.
            UpdateMergeModeDescriptions();
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // A frequency change can change CanSelectMergeMode, so the list and the selection are
            // re-announced and the FullRange label is recomputed.
            if (managerType == typeof(PropertyChangedEventManager))
            {
                // if frequency or frequency mode has changed we need to update the merge mode
                OnPropertyChanged(nameof(MergeModes));
                OnPropertyChanged(nameof(SelectedMergeMode));

                UpdateMergeModeDescriptions();

                return true;
            }

            if (managerType == typeof(CollectionChangedEventManager))
            {
                // A collection change refreshes HasRevisions and recomputes
                // UsesDiscontinuedSeries.
                OnPropertyChanged("HasRevisions");
                UsesDiscontinuedSeries = EvaluateDiscontinued();

                return true;
            }

            // Returning false tells the weak event manager that events from any other manager were
            // not handled here.
            return false;
        }

        /// <summary>
        /// Gets all available merge modes.
        /// </summary>
        public IEnumerable<object> MergeModes
        {
            // Being an iterator, the list is rebuilt and CanSelectMergeMode checked on every
            // enumeration: a regular weekly calendar yields eight items, any other calendar yields
            // three.
            get
            {
                // we always add the three standard modes
                foreach (var mode in m_standardMergeModes)
                {
                    yield return mode;
                }

                if (! CanSelectMergeMode)
                {
                    yield break;
                }

                foreach (var dayMask in DayMaskMergeModes)
                {
                    yield return dayMask;
                }
            }
        }

        private object m_selectedMergeMode;

        /// <summary>
        /// Gets or sets the selected mode.
        /// </summary>
        public object SelectedMergeMode
        {
            get
            {
                // Set lazily on first read from the definition: with DayMask equal to None the
                // stored MergeMode is used, otherwise the DayMask value, so the ContainsData start
                // value is always overwritten.
                if (m_selectedMergeMode == null)
                {
                    // initialize
                    m_selectedMergeMode = SeriesCalendarMergeMode.ContainsData;

                    if (m_definition.DayMask == Weekdays.None)
                    {
                        m_selectedMergeMode = m_definition.MergeMode;
                    }
                    else
                    {
                        m_selectedMergeMode = m_definition.DayMask;
                    }
                }

                return m_selectedMergeMode;
            }
            set
            {
                if (value != m_selectedMergeMode)
                {
                    m_selectedMergeMode = value;

                    // A selection must be a Weekdays value, a SeriesCalendarMergeMode or null; any
                    // other object fails the cast below with InvalidCastException.
                    if (value is Weekdays days)
                    {
                        // we have selected day mask definition
                        m_definition.DayMask = days;
                    }
                    else
                    {
                        // We have one of the three standard modes

                        m_definition.DayMask = Weekdays.None;
                        // Clearing DayMask makes the getter read MergeMode again, and a null
                        // selection falls back to ContainsData.
                        m_definition.MergeMode = (SeriesCalendarMergeMode)(value ?? SeriesCalendarMergeMode.ContainsData);
                    }

                    OnPropertyChanged("SelectedMergeMode");
                }
            }
        }

        /// <summary>
        /// Gets whether it is possible to select a merge mode - if it is, the calendar
        /// is weekly.
        /// </summary>
        public bool CanSelectMergeMode => m_definition.FrequencyMode == FrequencyMode.Regular
                                          && m_definition.Frequency == SeriesCalendarFrequency.Weekly;

        /// <summary>
        /// Gets the items currently selected in the grid.
        /// </summary>
        public IList CurrentlySelectedItems 
        { 
            get
            {
                return SelectedItems;
            }
            set 
            {
                // The same list goes to the base SelectedItems and to the fill-down handler, which
                // is null before Init, so setting this earlier throws.
                FillDownHandler.SelectedItems = SelectedItems = value;
            }
        }

        /// <summary>
        /// Repository handling entity baskets.
        /// </summary>
        public IEntityBasketState BasketState { get; }

        public EntityBasketUserControl View { get; set; }

        public override void SaveSettings()
        {
            // Only the basket state is persisted here.
            BasketState.Save();
        }

        private void UpdateMergeModeDescriptions()
        {
            // This repeats the CanSelectMergeMode test so the FullRange label and the presence of
            // day-mask modes follow the same rule.
            var isWeekly = m_definition.FrequencyMode == FrequencyMode.Regular && m_definition.Frequency == SeriesCalendarFrequency.Weekly;
            
            // Element 2 is the FullRange entry, and it is changed in place, so items already
            // handed out by MergeModes show the new text.
            m_standardMergeModes[2].DescriptionWithHelpText = isWeekly ? NormalWeekDescription : AllPointsDescription;
        }


        public int RateOfChange { get; set; }

        /// <summary>
        /// Always true for this view type, regardless of the definition.
        /// </summary>
        public override bool IsAnalysisCapable => true;
    }
}
