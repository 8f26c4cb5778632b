/*
 * Drives the report browser dialog. Commands bound by the view add entities to the active report
 * through IReportDataManager, remove items or whole reports from the reports store, and publish
 * selection and add-action events through the event aggregator. OK does work only when reports
 * exist: it ensures a workbook, runs one calculation task from the reports store in a progress
 * dialog with screen updating off, then saves every report. Initialize supplies the window that
 * PerformTasks passes to the progress dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Belnetor.Excel.Utilities;
using ZallaRen;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Templates;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.Notifications;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore;
using Belnetor.Excel.EmbeddedDataStore.Reports;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using ZallaRen.Browse.Actions;
using ZallaRen.WpfClient.Infrastructure;
using Prism.Commands;
using Prism.Events;

#pragma warning disable CS1591
namespace Belnetor.Excel.Modules.ReportBrowser
{    
    public sealed class ReportBrowserViewModel : WindowViewModelBase<IReportBrowserDialogView>
    {
        private readonly ITemplateReferenceCollectionSource m_templateReferenceCollectionSource;
        private readonly IResolver m_resolver;
        private readonly IExcelApplicationFacade m_excel;
        private readonly ICultureChanger m_cultureChanger;
        private readonly IEventAggregator m_eventAggregator;
        private readonly IEntityLoader m_entityLoader;
        private readonly IUsageCounter m_usageCounter;
        private IReportDataManager m_dataManager;
        /// <summary>
        /// Set by Initialize and passed to the calculation progress dialog in PerformTasks.
        /// </summary>
        private IExcelWindowFacade m_window;
        private string m_dialogTitle;
        private string m_buttonText;

        public ReportBrowserViewModel(IReportBrowserDialogView view, 
            IResolver resolver,
            IExcelApplicationFacade excel,
            ICultureChanger cultureChanger,
            IReportDataManager reportDataManager,
            IEventAggregator eventAggregator,
            ITemplateReferenceCollectionSource templateReferenceCollectionSource,
            IEntityLoader entityLoader,
            IReportBrowserState reportBrowserState,            
            IUsageCounter usageCounter,
            IShowHelpTopic showHelpTopic)
            : base(view, typeof(ReportBrowserViewModel).Name, showHelpTopic, "reportbrowser")
        {
            m_cultureChanger = cultureChanger;
            m_resolver = resolver;
            DataManager = reportDataManager;
            m_eventAggregator = eventAggregator;
            m_excel = excel;
            m_entityLoader = entityLoader;

            ControlState = reportBrowserState;
            m_templateReferenceCollectionSource = templateReferenceCollectionSource;
            // Only DeleteReportItemCommand has a CanExecute predicate; the other commands are
            // always enabled and check their arguments inside the handler.
            DefaultActionCommand = new DelegateCommand<object>(ExecuteDefaultAction);
            AddActionCommand = new DelegateCommand<object>(ExecuteAddAction);
            EntitiesSelectedCommand = new DelegateCommand<object>(ExecuteEntitiesSelected);
            DeleteCommand = new DelegateCommand<IEnumerable<object>>(DeleteEntity);
            OkCommand = new DelegateCommand<object>(OkClicked);
            CloseReportCommand = new DelegateCommand<object>(CloseReport);
            DeleteReportItemCommand = new DelegateCommand<object>(DeleteReportItemExecute, CanDeleteReportItem);
            m_usageCounter = usageCounter;
            ((IView<ReportBrowserViewModel>)view).Model = this;
        }

        public void Initialize(IExcelWindowFacade window)
        {
            // Throws ArgumentNullException on null, so a window is always stored once Initialize
            // returns.
            m_window = window ?? throw new ArgumentNullException(nameof(window));
        }
        
        public string DialogTitle { get => m_dialogTitle; set => UpdateProperty(ref m_dialogTitle, value); }
        public IReportBrowserState ControlState { get; }
        public string ButtonText { get => m_buttonText; set => UpdateProperty(ref m_buttonText, value); }

        public IReportDataManager DataManager
        {
            get => m_dataManager;
            private set
            {
                // PropertyChanged is raised only when a different instance is assigned.
                if (m_dataManager != value)
                {
                    m_dataManager = value;
                    // ReSharper disable once ExplicitCallerInfoArgument
                    OnPropertyChanged(nameof(DataManager));
                }
            }
        }

        public ICommand DeleteReportItemCommand { get; }
        public ICommand CloseReportCommand { get; }
        public ICommand OkCommand { get; }
        public ICommand DefaultActionCommand { get; }
        public ICommand AddActionCommand { get; }
        public ICommand EntitiesSelectedCommand { get; }
        public ICommand DeleteCommand { get; }
        
        private void CloseReport(object commandArguments)
        {
            // Arguments that are not a ReportTemplate are ignored; removing a template drops the
            // whole report with all its items.
            var report = commandArguments as ReportTemplate;
            if (report != null)
            {
                DataManager.ReportsDataStore.CurrentReports.Remove(report);
            }
        }

        private void ExecuteDefaultAction(object parameter)
        {
            // Nothing happens without an active report, because this action only adds to it.
            if (DataManager.ActiveReport == null)
                return;

            IEntityIdentifier entityIdentifier;
            switch (parameter)
            {
                // An entity that already carries its content is added directly; a bare identifier
                // must first be downloaded below, and one without a PrimaryName is ignored.
                case EntityInstanceThatHasAnInstanceViewModel addEntity:
                    AddToActive(addEntity.Entity);
                    return;

                case IEntityIdentifier _entityIdentifier:
                    entityIdentifier = _entityIdentifier;
                    break;

                default:
                    return;
            }

            if (entityIdentifier.PrimaryName == null)
                return;

            // Blocks until the single-entity download finishes, using the cache unless it has
            // expired, then takes the first result's data.
            var entityDownloadTask = Task.WhenAll(m_entityLoader.DownloadEntitiesAndDeserializeAsync(new[] { entityIdentifier.PrimaryName }, null, false, CachePreference.DownloadIfExpired, System.Threading.CancellationToken.None)).Result;
            var entityDownloadResult = entityDownloadTask.First();
            AddToActive(entityDownloadResult.Data);
        }

        private void AddToActive(IEntityContent entity)
        {
            // Three checks must pass: the data manager accepts the entity, the active report's
            // template is found, and its matcher accepts the entity's meta attributes; otherwise
            // the entity is skipped without notice. With ReportsViewModel, CanAddToActiveReport
            // only tests that an active report exists.
            if (DataManager.CanAddToActiveReport(entity.MetaAttributes))
            {
                var templateReference = DataManager.ActiveReport.FindTemplateReference(m_templateReferenceCollectionSource);
                if (templateReference != null && templateReference.Definition.Matcher.DoMetaAttributesMatch(entity.MetaAttributes))
                {
                    // forceNewReport is false and preferActive is true, so with ReportsViewModel
                    // the item is appended to the active report.
                    DataManager.AddToReport(new[] { entity.MetaAttributes }, templateReference, false, true);
                }
            }
        }

        /// <summary>
        /// A parameter that is not an IEntityIdentifier yields null here and nothing is published.
        /// Otherwise the identifier goes to Apply with a lambda that publishes it as an AddAction
        /// default-action payload.
        /// </summary>
        private void ExecuteAddAction(object parameter) =>
            (parameter as IEntityIdentifier)?.Apply(_ => m_eventAggregator.GetEvent<ExecuteDefaultActionEvent>().Publish(new ExecuteDefaultPayload(new[] { _ }, DefaultType.AddAction)));

        private void DeleteEntity(IEnumerable<object> items)
        {
            ReportTemplate template = null;
            // Items are cast to ReportItem, so any other element throws InvalidCastException;
            // ToList copies the sequence before removals start. Items are removed from the report
            // of the first item, and only that report is checked for emptiness afterwards.
            foreach (var reportItem in items.Cast<ReportItem>().ToList())
            {
                if (template == null)
                {
                    template = reportItem.Report;
                }
                template.ReportsItems.Remove(reportItem);
            }
            if (template != null && template.ReportsItems.Count == 0)
            {
                m_dataManager.ReportsDataStore.CurrentReports.Remove(template);
            }
        }

        private void ExecuteEntitiesSelected(object obj)
        {
            NotifyEntitiesSelected(EntityHelper.GetEntityDescriptions(obj));
        }

        private void NotifyEntitiesSelected(IReadOnlyCollection<IEntityIdentifier> entities)
        {
            m_eventAggregator.GetEvent<EntitySelectedEvent>().Publish(new EntitySelectedPayload(entities));
        }

        private void DeleteReportItemExecute(object commandArgument)
        {
            var reportItem = commandArgument as ReportItem;
            if (reportItem != null)
            {
                var report = reportItem.Report;
                // A report left with no items is removed from the store, so deleting a report's
                // last item also deletes the report.
                report.ReportsItems.Remove(reportItem);
                if (report.ReportsItems.Count == 0)
                {
                    m_dataManager.ReportsDataStore.CurrentReports.Remove(report);
                }
            }
        }

        private static bool CanDeleteReportItem(object commandArgument)
        {
            // Enables deletion only for a ReportItem linked to a report, because the execute
            // method needs that report to reach the item's collection.
            return (commandArgument as ReportItem)?.Report != null;
        }

        private void OkClicked(object commandArgument)
        {
            // Stays true when there are no reports, so the dialog then closes as successful
            // without running anything.
            var success = true;

            // The culture change scope covers the Excel work and the closing of the view.
            using (m_cultureChanger.ChangeCulture())
            {
                if (m_dataManager.ReportsDataStore.CurrentReports.Count > 0)
                {
                    // A workbook is created if none is open, before any report is written.
                    m_excel.AddWorkbookIfMissing();
                    try
                    {
                        // Screen updating is off only while the tasks run, and the finally block
                        // turns it back on even if PerformTasks throws.
                        m_excel.ScreenUpdating = false;
                        success = PerformTasks();
                    }
                    finally
                    {                        
                        m_excel.ScreenUpdating = true;
                    }

                    // After a failed or canceled run the dialog stays open.
                    if (!success)
                        return;
                }

                View.Close(success);
            }
        }

        
        private bool PerformTasks()
        {
            // The reports store is cast to ICalculationTaskProvider and creates the single task
            // that this run executes.
            var task = ((ICalculationTaskProvider)m_dataManager.ReportsDataStore).CreateTask(null, m_resolver);
            
            // Counted before the run, so canceled runs are counted too.
            m_usageCounter.Increment("Excel.Report.Add");

            var tasks = m_resolver.Resolve<CalculationTaskCollection>();
            tasks.Add(task);
            // A null dialog result becomes false through GetValueOrDefault.
            var result = m_resolver.Resolve<ICalculationProgressController>().ShowDialog(tasks, m_window).GetValueOrDefault();
            // Cancellation returns false before any report is saved.
            if (tasks.UserCanceled)
            {
                return false;
            }

            var saver = m_resolver.Resolve<IEmbeddedReportDataSaver>();
            // Every current report is saved together with the data manager; the dialog result then
            // decides success.
            foreach (var report in m_dataManager.ReportsDataStore.CurrentReports)
            {
                saver.Save(report, m_dataManager);
            }

            return result;
        }
    }
}
