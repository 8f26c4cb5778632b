using System.Collections.Generic;
using System.Windows.Input;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Modules.Common;
using Belnetor.Excel.Modules.Overview;
using ZallaRen;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// The select series dialog: the data set's definition, and its settings as processed series
    /// (on a common calendar, with analyses) or raw series; the one chosen sets the data set's type.
    /// The series are found in its search pane.
    /// OK writes the data set to the sheet.
    /// </summary>
    public sealed class SelectSeriesViewModel : ViewModelBase
    {
        private const string ProcessedType = "Processed";
        private const string RawType = "Raw";

        private readonly IResolver m_resolver;
        private IDataStoreDefinition m_definition;
        private TaskPerformer m_taskPerformer;
        private IExcelWindowFacade m_window;
        private ProcessingTypeSettingsViewModel m_selectedSettings;
        private SearchActivity m_search;

        public SelectSeriesViewModel(IResolver resolver, ISelectSeriesBrowserState controlState)
        {
            m_resolver = resolver;
            ControlState = controlState;
            CloseCommand = new DelegateCommand<bool?>(ExecuteClose);
        }

        public ISelectSeriesBrowserState ControlState { get; }

        public SelectSeriesDialog View { get; set; }

        public DataStoreDefinitionViewModel DataStoreDefinition { get; private set; }

        /// <summary>
        /// The search tab, made when the view first shows it.
        /// </summary>
        public SearchActivity Search => m_search ??= new SearchActivity("Search", m_resolver.Resolve<GenericSearchActivityViewModel>(DefaultFilterOption.View));

        public IReadOnlyList<ProcessingTypeSettingsViewModel> SettingsViews { get; private set; }

        public ProcessingTypeSettingsViewModel SelectedSettings
        {
            get => m_selectedSettings;
            set
            {
                if (m_selectedSettings != value)
                {
                    m_selectedSettings = value;
                    m_definition.DataStoreType = value is RawViewSettings ? RawType : ProcessedType;
                    OnPropertyChanged(nameof(SelectedSettings));
                }
            }
        }

        public string DialogTitle { get; private set; }

        public string OkButtonText { get; private set; }

        public ICommand CloseCommand { get; }

        public void Initialize(IDataStoreDefinition definition, TaskPerformer taskPerformer, IExcelWindowFacade window)
        {
            m_definition = definition;
            m_taskPerformer = taskPerformer;
            m_window = window;

            DataStoreDefinition = new DataStoreDefinitionViewModel(definition);
            // The mode panels' automatic position check box and cell edit this; OK saves it.
            DataStoreDefinition.Position = m_resolver.Resolve<DataStorePositionViewModel>().Initialize(definition, taskPerformer.OleObject, window, definition.IsCreate);
            var processed = m_resolver.Resolve<ProcessedViewSettings>();
            var raw = m_resolver.Resolve<RawViewSettings>();
            processed.Init(DataStoreDefinition, definition.IsCreate);
            raw.Init(DataStoreDefinition, definition.IsCreate);
            SettingsViews = new ProcessingTypeSettingsViewModel[] { processed, raw };
            m_selectedSettings = definition.DataStoreType == RawType ? raw : processed;

            // A data set that can choose its target is a new one; an embedded one is updated.
            DialogTitle = definition.CanSelectTarget ? "Create data set" : "Edit data set";
            OkButtonText = definition.CanSelectTarget ? "_Add" : "U_pdate";
        }

        /// <summary>
        /// Adds the series among the search results chosen in the search pane to the data set, each
        /// as a row after the others.
        /// </summary>
        public void AddSeries(object selection)
        {
            _ = m_resolver.Resolve<SeriesRowLoader>().AddAsync(m_definition, selection);
        }

        /// <summary>
        /// Keeps the dialog's layout and the chosen settings' state.
        /// </summary>
        public void SaveState()
        {
            m_selectedSettings?.SaveSettings();
        }

        private void ExecuteClose(bool? result)
        {
            // The data set is written only on OK with at least one series; a failed run closes the
            // dialog as not confirmed.
            if (result == true && m_definition.Entities.Count > 0)
            {
                DataStoreDefinition.Position.Save();
                result = m_taskPerformer.PerformTasks(m_definition, m_window);
            }

            if (View != null)
            {
                View.DialogResult = result == true;
            }
        }
    }
}
