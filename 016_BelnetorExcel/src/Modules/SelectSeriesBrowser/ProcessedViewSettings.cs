/*
 * Backs the settings view for processed series. It keeps the data store definition that Init
 * receives, and most members read or write that definition. It builds the merge-mode choices from
 * three standard calendar merge modes, plus weekday masks when the frequency is custom weekly. It
 * listens weakly for frequency changes so it can refresh those choices and the "All points" text.
 * Two commands add blank entity rows and open the analysis editor. Init must run before the
 * commands, Vintage, the merge-mode members or CurrentlySelectedItems are used, since they read
 * m_definition or FillDownHandler.
 */
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Modules.SeriesAnalysisEditor;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities.ValueDescription;
using ZallaRen.WpfClient.OLE;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    public sealed class ProcessedViewSettings : ProcessingTypeSettingsViewModel, IWeakEventListener
    {
        private readonly ISeriesAnalysisEditorController m_analysisController;
        private IDataStoreDefinition m_definition;
        private object m_selectedMergeMode;
        /// <summary>
        /// Each mask is FullWeek with the weekend bits cleared, so "Sat-Thu" is every day except
        /// Friday. These entries are offered only while CanSelectMergeMode is true.
        /// </summary>
        private static readonly ValueDescription<Weekdays>[] DayMaskMergeModes = new ValueDescription<Weekdays>[]
        {
            ValueDescription.Create(Weekdays.FullWeek, "Mon-Sun", "All days of the week"),
            ValueDescription.Create(Weekdays.FullWeek & ~Weekdays.Friday, "Sat-Thu", "Weekend on Friday"),
            ValueDescription.Create(Weekdays.FullWeek & ~(Weekdays.Thursday | Weekdays.Friday), "Sat-Wed", "Weekend on Thursday and Friday"),
            ValueDescription.Create(Weekdays.FullWeek & ~(Weekdays.Friday | Weekdays.Saturday), "Sun-Thu", "Weekend on Friday and Saturday"),
            ValueDescription.Create(Weekdays.FullWeek & ~(Weekdays.Friday | Weekdays.Sunday), "Mon-Thu+Sat", "Weekend on Friday and Sunday"),
        };
        /// <summary>
        /// This array is per instance because UpdateMergeModeDescriptions replaces the description
        /// of element 2, and a shared array would carry that change to every instance. Element 2
        /// must stay FullCalendar.
        /// </summary>
        private readonly ValueDescription<SeriesCalendarMergeMode>[] m_standardMergeModes = new[] {
                ValueDescription.Create(SeriesCalendarMergeMode.AvailableInAny, "Any series", "Include points in time where there is data in any series"),
                ValueDescription.Create(SeriesCalendarMergeMode.AvailableInAll, "All series", "Include points in time where there is data in all series"),
                ValueDescription.Create(SeriesCalendarMergeMode.FullCalendar, "All points", "Include all points in time according to the frequency"),
            };
        /// <summary>
        /// These are the two texts swapped into the FullCalendar entry: Mon-Fri for a custom weekly
        /// frequency, All points otherwise.
        /// </summary>
        private static readonly DescriptionWithHelpText AllPointsDescription = new DescriptionWithHelpText("All points", "Include all points in time according to the frequency");
        private static readonly DescriptionWithHelpText NormalWeekDescription = new DescriptionWithHelpText("Mon-Fri", "Weekend on Saturday and Sunday");

        public ProcessedViewSettings(IErrorSink errorSink, ProcessingTypeSettingsDependencies dependencies, IEntityBasketState basketState, ISeriesAnalysisEditorController analysisController)
            : base(errorSink, dependencies)
        {
            BasketState = basketState;
            m_analysisController = analysisController;
            EditAnalysisCommand = new DelegateCommand<SeriesCalculationSetting>(ExecuteEditAnalysisCommand);
            AddBlankItemCommand = new DelegateCommand<object>(ExecuteAddBlankEntity);
        }

        /// <summary>
        /// The new blank row goes at the end, and its DisplayIndex is the count before the add.
        /// With 3 entities it gets index 3, and the count then becomes 4.
        /// </summary>
        private void ExecuteAddBlankEntity(object obj)
        {
            var entity = new SeriesCalculationSetting
            {
                IsBlank = true,
                DisplayIndex = m_definition.Entities.Count
            };

            m_definition.Entities.Add(entity);
        }

        protected override void SaveOutputSettings()
        {
            // The base settings are saved first, then the extra metadata. AdditionalMeta stays
            // null if the resolver supplied none in Init.
            base.SaveOutputSettings();

            AdditionalMeta?.SaveState();
        }

        public ICommand AddBlankItemCommand { get; }
        public AdditionalMetadataViewModel AdditionalMeta { get; private set; }
        public AnalysisFillDownHandler FillDownHandler { get; private set; }
        public ICommand EditAnalysisCommand { get; }

        private void ExecuteEditAnalysisCommand(SeriesCalculationSetting commandParameter)
        {
            // Blank placeholder rows and a missing parameter open no editor.
            if (commandParameter == null || commandParameter.IsBlank)
            {
                return;
            }

            // The title mode is read from the definition at the time of the call, so later
            // title-mode changes are picked up.
            var titleMode = DataStoreDefinitionViewModel.DataStoreDefinition.TitleMode;
            m_analysisController.EditAnalysis(commandParameter, titleMode);
        }

        public DateTimeOffset? Vintage
        {
            get => m_definition.Vintage;
            set
            {
                // The definition changes and notifications are raised only for a different value.
                // HasRevisions is also refreshed because it depends on the vintage.
                if (value != m_definition.Vintage)
                {
                    m_definition.Vintage = value;
                    DataStoreDefinitionViewModel.OnVintageChanged(value);
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(HasRevisions));
                }
            }
        }

        public override void Init(DataStoreDefinitionViewModel dataStoreDefinitionViewModel, bool isCreate)
        {
            ArgumentNullExceptionEx.ThrowIfNull(dataStoreDefinitionViewModel, nameof(dataStoreDefinitionViewModel));
            // m_definition is set before base.Init runs, so anything reached from there that reads
            // it sees the new definition.
            m_definition = dataStoreDefinitionViewModel.DataStoreDefinition;

            base.Init(dataStoreDefinitionViewModel, isCreate);

            // The weak listeners do not keep this view model alive through the definition's
            // PropertyChanged event. Notifications come back through ReceiveWeakEvent.
            if (m_definition is INotifyPropertyChanged dataDefinition) // Subscribe to frequency changes, as that affects the merge modes available
            {
                PropertyChangedEventManager.AddListener(dataDefinition, this, nameof(m_definition.Frequency));
                PropertyChangedEventManager.AddListener(dataDefinition, this, nameof(m_definition.FrequencyMode));
            }

            // AdditionalMeta is assigned only when the resolver returns an instance. Otherwise it
            // keeps its previous value.
            if (Resolver.Resolve<AdditionalMetadataViewModel>() is { } am)
            {
                am.Initialize(dataStoreDefinitionViewModel.DataStoreDefinition, isCreate, this);
                AdditionalMeta = am;
            }

            // The fill-down handler works on the definition's entity collection.
            // CurrentlySelectedItems needs this handler to exist before selections are pushed.
            FillDownHandler = new AnalysisFillDownHandler(dataStoreDefinitionViewModel.DataStoreDefinition.Entities);
            UpdateMergeModeDescriptions();
        }

        /// <summary>
        /// It returns true only for the two event managers it handles. Any other manager type is
        /// reported as unhandled.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                // After a frequency change the list and the selection are re-read, and the
                // FullCalendar text is recomputed.
                OnPropertyChanged(nameof(MergeModes));
                OnPropertyChanged(nameof(SelectedMergeMode));
                UpdateMergeModeDescriptions();
                return true;
            }

            if (managerType == typeof(System.Collections.Specialized.CollectionChangedEventManager))
            {
                // After a collection change the revision flag and the discontinued and alternative
                // state are refreshed.
                OnPropertyChanged(nameof(HasRevisions));
                RefreshDiscontinued();
                RefreshAlternatives();
                return true;
            }

            return false;
        }

        /* a bit complicated... Include ValueDescription<Weekdays>
         * so we can tell in the selecteditem handler */
        public IEnumerable<object> MergeModes
        {
            // The sequence is built again on each enumeration, so CanSelectMergeMode is checked
            // afresh every time the view reads it.
            get
            {
                foreach (var vd in m_standardMergeModes)
                {
                    yield return vd;
                }
                if (CanSelectMergeMode)
                {
                    foreach (var vd in DayMaskMergeModes)
                    {
                        yield return (vd);
                    }
                }
            }
        }

        public object SelectedMergeMode
        {
            get
            {
                // The first read takes the value from the definition, and a non-zero DayMask wins
                // over MergeMode. For example, a stored Sat-Thu mask returns that boxed Weekdays
                // value instead of the merge mode.
                if (m_selectedMergeMode == null)
                {
                    m_selectedMergeMode = SeriesCalendarMergeMode.AvailableInAny;
                    if (m_definition.DayMask != default)
                        m_selectedMergeMode = m_definition.DayMask;
                    else
                        m_selectedMergeMode = m_definition.MergeMode;
                }

                return m_selectedMergeMode;
            }

            // The stored value is either a boxed Weekdays or a SeriesCalendarMergeMode. A day mask
            // leaves MergeMode as it is. Any other value clears DayMask, and null falls back to
            // AvailableInAny.
            set
            {
                // Both operands are object, so != compares references. An equal enum value boxed
                // separately still goes through the update.
                if (value != m_selectedMergeMode)
                {
                    m_selectedMergeMode = value;
                    if (value is Weekdays weekDays)
                    {
                        m_definition.DayMask = weekDays;
                    }
                    else
                    {
                        m_definition.DayMask = default;
                        // Casting null to the nullable enum yields null, which takes the fallback.
                        m_definition.MergeMode = (SeriesCalendarMergeMode?)value ?? SeriesCalendarMergeMode.AvailableInAny;
                    }

                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// It is true only for custom frequency mode with weekly frequency, the same test
        /// UpdateMergeModeDescriptions uses.
        /// </summary>
        public bool CanSelectMergeMode => m_definition.FrequencyMode == ZallaRen.AnalyticsProperties.Analyses.SeriesList.FrequencyMode.Custom &&
            m_definition.Frequency == SeriesCalendarFrequency.Weekly;

        /// <summary>
        /// Setting it stores the list in both the base SelectedItems and the fill-down handler, so
        /// both act on the same selection.
        /// </summary>
        public IList CurrentlySelectedItems { get => SelectedItems; set => FillDownHandler.SelectedItems = SelectedItems = value; }

        public IEntityBasketState BasketState { get; }

        public EntityBasketUserControl View { get; set; }

        public override void SaveSettings()
        {
            // Only the basket state is saved here; the base SaveSettings is not called.
            BasketState.Save();
        }

        private void UpdateMergeModeDescriptions()
        {
            // For custom weekly, the full-calendar option means every weekday, so it shows
            // Mon-Fri. Any other frequency setup shows All points.
            m_standardMergeModes[2].DescriptionWithHelpText = m_definition.FrequencyMode == FrequencyMode.Custom && m_definition.Frequency == SeriesCalendarFrequency.Weekly ? NormalWeekDescription : AllPointsDescription;
        }

        public int RateOfChange { get; set; }

        public override bool IsAnalysisCapable => true;
    }

    /// <summary>
    /// Groups the services passed to the ProcessingTypeSettingsViewModel base constructor, so a
    /// subclass needs only this one dependency object.
    /// </summary>
    public sealed record ProcessingTypeSettingsDependencies(
    Excel.Core.EmbeddedDataStore.ICustomTitleGenerator CustomTitleGenerator,
    ZallaRen.DataSeries.IExchangeRateProvider ExchangeRateProvider,
    ISelectSeriesBrowserState SelectSeriesBrowserState,
    IExcelEntityInformationController EntityInformationController,
    Excel.Core.Modules.OutputSettings.IOutputSettings OutputSettings,
    ZallaRen.WpfClient.Modules.ExcelProvider.IClipboardConfigurationHandler ClipboardConfigurationHandler,
    ZallaRen.Settings2.ISettingsRepository SettingsRepository,
    IResolver Resolver,
    IAccountRoleSourceFacade AccountRoleSource,
    ZallaRen.WpfClient.ViewModels.AddSeriesWithRevisionsProviderViewModel AddSeriesWithRevisionsProviderViewModel
    );
}
