/*
 * Hosts the COM add-in object that Excel loads. It connects to Excel, builds its services from a
 * Unity container created on first use, and routes menu, tool bar, ribbon and embedded-object
 * commands to dialogs and refresh routines. Most commands follow one path: a handler opens an
 * error scope and a window facade, runs a helper through the current thread's dispatcher, and
 * reports user errors and other exceptions to the error sink. Helpers first check for cell editing
 * and then call EnsurePrerequisite, which signs the user in, checks the runtime version and starts
 * background work once. Static fields hold the Excel application, the container and the WPF
 * application for every instance.
 */
#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable IDE0052 // Remove unread private members

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using Belnetor.Excel.Core;
using Belnetor.Excel.Core.Extensibility;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore;
using Belnetor.Excel.Modules.Overview;
using Belnetor.Excel.Modules.ReportBrowser;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using Belnetor.Excel.Rtd;
using Belnetor.Excel.Udf;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.AutomaticUpdates;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WindowsClient;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Unity;
using Application = Microsoft.Office.Interop.Excel.Application;
using System.Runtime.ExceptionServices;
using Range = Microsoft.Office.Interop.Excel.Range;
using Window = Microsoft.Office.Interop.Excel.Window;
using IHelpUriProvider = ZallaRen.Utilities.IHelpUriProvider;
using Action = System.Action;
using IRibbonControl = Belnetor.Excel.Core.Extensibility.IRibbonControl;
using IRibbonExtensibility = Belnetor.Excel.Core.Extensibility.IRibbonExtensibility;
using Belnetor.Excel.Modules.Document;
using System.Windows.Automation.Text;
using System.Windows.Markup;
using Microsoft.CSharp.RuntimeBinder;
using Belnetor.Excel.Core.Modules.InHouse;

namespace Belnetor.Excel
{
    [Guid("BE24C8E3-01DA-4581-96D2-D28EC03C6E32")]
    [ComVisible(true)]
    public sealed partial class AddIn : IDTExtensibility2, IRibbonExtensibility, IBelnetorExcelAddInCommand
    {
        /// <summary>
        /// Totals from one discontinued-series check. The workbook-wide refresh keeps the first
        /// sheet's result as its accumulator and folds each later sheet's result into it with
        /// Increment.
        /// </summary>
        private record CheckDiscontinuedResult(bool AnyDiscontinued,
                                               int TotalDiscontinued,
                                               int DiscontinuedInCharts,
                                               int DiscontinuedInDataSets)
        {
            /// <summary>
            /// The positional parameters are declared again as properties with private setters, so
            /// Increment can change them in place. Each one starts from the constructor argument of
            /// the same name.
            /// </summary>
            public bool AnyDiscontinued { get; private set; } = AnyDiscontinued;

            public int TotalDiscontinued { get; private set; } = TotalDiscontinued;

            public int DiscontinuedInCharts { get; private set; } = DiscontinuedInCharts;

            public int DiscontinuedInDataSets { get; private set; } = DiscontinuedInDataSets;

            /// <summary>
            /// Starts at 1 because the result itself stands for one sheet. Each Increment adds one
            /// more whatever the merged result holds, so after two merges the count is 3.
            /// </summary>
            public int SheetsWithDiscontinued { get; private set; } = 1;

            public void Increment(CheckDiscontinuedResult checkDiscontinuedResult)
            {
                // AnyDiscontinued is ORed, so it stays true once any merged sheet had a
                // discontinued series. The counts are summed: 2 charts and 1 data set merged with
                // 0 charts and 3 data sets give 2 charts and 4 data sets.
                SheetsWithDiscontinued++;
                AnyDiscontinued |= checkDiscontinuedResult.AnyDiscontinued;
                TotalDiscontinued += checkDiscontinuedResult.TotalDiscontinued;
                DiscontinuedInCharts += checkDiscontinuedResult.DiscontinuedInCharts;
                DiscontinuedInDataSets += checkDiscontinuedResult.DiscontinuedInDataSets;
            }
        }

        /// <summary>
        /// Lets SetAllowDownloads switch downloads on only once per add-in instance. That happens
        /// on the first prerequisite check that gets past sign-in and the version check.
        /// </summary>
        private bool m_allowDownloadsSet;

        /// <summary>
        /// Static, so a handler added here hears requests from any add-in instance.
        /// OnRtdRequestUpdate raises it only after the prerequisites pass, and passes on the update
        /// flag it was given.
        /// </summary>
        internal static event EventHandler<RtdUpdateEventArgs> RtdUpdateRequest;

        /// <summary>
        /// These phrases fill the {0} of the cell-editing warning, so they are lowercase sentence
        /// endings rather than whole messages.
        /// </summary>
        private const string CellEditingErrorTextDataSet = "adding a Quanovel dataset";
        private const string CellEditingErrorTextCreateTemplate = "creating a inhouse template";
        private const string CellEditingErrorTextEditTemplate = "editing a inhouse template";

        /// <summary>
        /// Shared by all instances. ApplicationObject is set in OnConnection, while
        /// BootstrapperInstance and AppInstance are created on the first use of Container and then
        /// kept.
        /// </summary>
        private static Application ApplicationObject;
        private static ExcelBootstrapper BootstrapperInstance;
        private static App AppInstance;

        #region Excel Add-In

        #region IDTExtensibility2

        #region Commandbar controls
        /// <summary>
        /// Only CreateNoneRibbonMenu fills these, and it runs only for Excel versions below 12. In
        /// ribbon versions they stay null, and AttachCommandBarHandlers and OnDisconnection pass
        /// over them.
        /// </summary>
        private CommandBar m_mainMenuBar;
        private CommandBarControl m_menuBarItem;
        private CommandBarControl m_menuDataSetGroup;
        private CommandBarButton m_menuDataSetNew;
        private CommandBarButton m_menuDataSetEdit;
        private CommandBarButton m_menuDataSetRefreshAll;
        private CommandBarButton m_menuDataSetRefreshSelected;
        private CommandBarButton m_menuOverviewNew;
        private CommandBarControl m_menuReportGroup;
        private CommandBarButton m_menuReportNew;
        private CommandBarButton m_menuReportUpdate;
        private CommandBarButton m_menuInHouseUpload;
        private CommandBarButton m_menuInHouseSelectedUpload;
        private CommandBarButton m_menuInHouseCreateTemplate;
        private CommandBarButton m_menuInHouseModifyTemplate;
        private CommandBarButton m_menuItemSettings;
        private CommandBarButton m_menuHelp;
        private CommandBarButton m_menuFeedback;
        private CommandBarButton m_menuAbout;

        /// <summary>
        /// CreateToolBar fills these under the same version rule. m_toolbarImportNew, declared
        /// further down, belongs to this same bar.
        /// </summary>
        private CommandBar m_mainToolBar;
        private CommandBarButton m_toolbarDataSetNew;
        private CommandBarButton m_toolbarDataSetEdit;
        private CommandBarButton m_toolbarDataSetRefreshAll;
        private CommandBarButton m_toolbarDataSetRefreshSelected;
        private CommandBarButton m_toolbarOverviewNew;
        private CommandBarButton m_toolbarReportNew;
        private CommandBarButton m_toolbarReportUpdate;
        private CommandBarButton m_toolbarInHouseUpload;
        private CommandBarButton m_toolbarInHouseSelectedUpload;
        private CommandBarButton m_toolbarInHouseCreateTemplate;
        private CommandBarButton m_toolbarInHouseModifyTemplate;
        private CommandBarButton m_toolbarItemSettings;
        private CommandBarButton m_toolbarHelp;
        private CommandBarButton m_toolbarFeedback;
        private CommandBarButton m_toolbarAbout;
        #endregion

        /// <summary>
        /// Set by the injection method when Container builds this instance up, and null until then.
        /// That is why ShowMessageBox checks m_initialized and the connection error path logs
        /// through a null-conditional call.
        /// </summary>
        private ILogger m_logger;
        private IErrorSink m_errorSink;
        private ICultureChanger m_cultureChanger;
        private ISettingsRepository m_settingsRepository;
        private IEntityDataStore m_entityDataStore;
        private IAutomationAddInRegister m_automationAddInRegister;
        private IFeedbackController m_feedbackController;
        private IDefaultBrowser m_browser;
        private IHelpUriProvider m_helpUriProvider;
        private IMessageBoxFacade m_messageBoxFacade;
        private IUsageCounter m_usageCounter;
        private IUdfRefresher m_udfRefresher;
        private IResetManager m_resetManager;
        private IWindowsInstallerProductInformation m_productInformation;
        /// <summary>
        /// Not injected. EnsureCredentials resolves it from a factory only when verification finds
        /// a third-party account, so it stays null for the other login types.
        /// </summary>
        private ITokenProviderStatus m_tokenProviderStatus;

        /// <summary>
        /// The kind of account that verification found. Unknown makes EnsureCredentials ask the
        /// server, while the other two values let it take a local shortcut first.
        /// </summary>
        private enum LoginType
        {
            Unknown,
            Quanovel,
            ThirdParty
        }

        /// <summary>
        /// Starts as Unknown and is written by the verification task in EnsureCredentials, which
        /// runs on a thread-pool thread. Nothing here sets it back to Unknown once it has been
        /// decided.
        /// </summary>
        private LoginType m_loginType;

        /// <summary>
        /// True once the injection method has run. The parameterless Initialize uses it to build up
        /// only once, and ShowMessageBox uses it to choose between the facade and the plain WPF
        /// box.
        /// </summary>
        private bool m_initialized;
        /// <summary>
        /// Set at the end of OnConnection only when every step before it succeeded. SelfTest
        /// returns it, and ClientVersion stays null while it is false.
        /// </summary>
        private bool m_addInLoadedOk;
        /// <summary>
        /// Created and started by the first EnsurePrerequisite call that passes the version check,
        /// then kept, so Run is called once per instance.
        /// </summary>
        private BackgroundTaskService m_backgroundTaskService;
        private CommandBarButton m_toolbarImportNew;

        private const int OleUpdateAllRefreshVerb = 2;
        private const int OleUpdateLightRefreshVerb = 3;
        private const int OleUpdateAllRefreshAndCheckVerb = 4;
        private const int OleUpdateLightRefreshAndCheckVerb = 5;
        private const int SaveAndHideVerb = 6;
        private const int SaveAndHideLightRefreshVerb = 7;
        private const int SaveCheckAndHideVerb = 8;
        private const int SaveCheckAndHideLightRefreshVerb = 9;

        /// <summary>
        /// How the facades and the bootstrapper reach Excel; OnConnection hands it the application.
        /// </summary>
        internal static ExcelApplicationSource ApplicationSource { get; }

        /// <summary>
        /// Runs before any member of the class is used, so ApplicationSource exists when Container
        /// builds the bootstrapper on it. OnConnection puts the Excel application into it later.
        /// </summary>
        static AddIn()
        {
            ApplicationSource = new ExcelApplicationSource();
        }

        /// <summary>
        /// Unity calls this when Container.BuildUp runs on this instance and supplies the
        /// registered services. Every argument is stored as given, and m_initialized marks that
        /// this has happened.
        /// </summary>
        [InjectionMethod]
        public void Initialize(
            ILogger logger,
            IEntityDataStore entityDataStore,
            ICultureChanger cultureChanger,
            ISettingsRepository settingsRepository,
            IErrorSink errorSink,
            IAutomationAddInRegister automationAddInRegister,
            IFeedbackController feedbackController,
            IDefaultBrowser browser,
            IHelpUriProvider helpUriProvider,
            IMessageBoxFacade messageBoxFacade,
            IUsageCounter usageCounter,
            IUdfRefresher udfRefresher,
            IResetManager resetManager,
            IWindowsInstallerProductInformation productInformation)
        {
            m_logger = logger;
            m_errorSink = errorSink;
            m_cultureChanger = cultureChanger;
            m_initialized = true;
            m_settingsRepository = settingsRepository;
            m_entityDataStore = entityDataStore;
            m_automationAddInRegister = automationAddInRegister;
            m_feedbackController = feedbackController;
            m_browser = browser;
            m_helpUriProvider = helpUriProvider;
            m_messageBoxFacade = messageBoxFacade;
            m_usageCounter = usageCounter;
            m_udfRefresher = udfRefresher;
            m_resetManager = resetManager;
            m_productInformation = productInformation;
        }


        /// <summary>
        /// Builds this instance up only once. On connection, the first access to Container here
        /// also creates the WPF application and runs the bootstrapper.
        /// </summary>
        private void Initialize()
        {
            if(!m_initialized)
            {
                Container.BuildUp(this);
            }
        }

        /// <summary>
        /// The tool bar's Import button passes no ribbon control, so ShowOpenDocumentDialog builds
        /// its window facade from the application alone.
        /// </summary>
        private void MenuImportNewClick(CommandBarButton ctrl, ref bool canceldefault)
        {
            try
            {
                ShowOpenDocumentDialog(null);
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing Select Series dialog.");
            }
        }

        /// <summary>
        /// Before injection there is no facade, so the plain WPF box is used instead. The
        /// connection failure path depends on this when the build-up itself failed.
        /// </summary>
        private void ShowMessageBox(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            if(!m_initialized)
            {
                MessageBox.Show(text, caption, button, icon);
                return;
            }
            m_messageBoxFacade.ShowDialog(text, caption, button, icon);
        }

        #region Excel Control Events

        /// <summary>
        /// Excel loads the add-in: it hands over itself, the add-in builds up its services from the
        /// container, registers the worksheet functions to load with Excel, and, in versions before
        /// the ribbon (12), adds its menu and tool bar. SelfTest reports whether this succeeded.
        /// </summary>
        void IDTExtensibility2.OnConnection(object application, ConnectMode connectMode, object addInInst, ref Array custom)
        {
            // An exception in any of these steps is caught below and leaves m_addInLoadedOk false.
            // Excel keeps running, and the add-in reports itself as not loaded.
            try
            {
                // The application must be in ApplicationSource before Initialize runs, because the
                // bootstrapper that Container runs is built on that source.
                ApplicationObject = (Application)application;
                ApplicationSource.ExcelApplication = ApplicationObject;
                Initialize();
                // Pasted cell references are read with the row and column letters of this Excel's language.
                Container.Resolve<Utilities.InternationalLetterDetector>().StoreLettersIfPossible(ApplicationObject);

                // Excel reports versions such as "16.0". NumberStyles.Any with the invariant
                // culture accepts the point and the zero fraction, which gives 16 and no command
                // bars. A version of "11.0" gives 11 and builds the classic menu and tool bar.
                int version = int.Parse(ApplicationObject.Version, NumberStyles.Any, CultureInfo.InvariantCulture);
                // Worksheet functions are registered by the full name of the Functions type, and
                // the parsed version is passed along with it.
                m_automationAddInRegister.Register(version, typeof(Functions).FullName);
                if(version < 12)
                {
                    // The menu and the tool bar must exist before AttachCommandBarHandlers runs,
                    // because it wires only buttons that were actually created.
                    CreateNoneRibbonMenu();
                    CreateToolBar();
                    AttachCommandBarHandlers();
                }
                m_addInLoadedOk = true;
            }
            catch (Exception ex)
            {
                // m_logger can be null here if the build-up failed, hence the null-conditional
                // call. ShowMessageBox falls back to the WPF box for the same reason.
                m_logger?.LogError(ex, "The Excel add-in could not be loaded.");
                ShowMessageBox("The Quanovel add-in could not be loaded.\n" + ex.Message, "Quanovel", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Excel unloads the add-in: its menu and tool bar go, and the WPF application that hosts
        /// its dialogs is shut down.
        /// </summary>
        void IDTExtensibility2.OnDisconnection(DisconnectMode removeMode, ref Array custom)
        {
            // Both are null in ribbon versions, so the null-conditional calls do nothing there.
            // The WPF application is shut down only if Container created it.
            m_menuBarItem?.Delete(false);
            m_mainToolBar?.Delete();
            AppInstance?.Shutdown();
        }

        /// <summary>
        /// The menu and tool bar buttons run the same commands; a button that was not made is
        /// skipped.
        /// </summary>
        private void AttachCommandBarHandlers()
        {
            // A local helper, so that a button field left null for this Excel version is passed
            // over without a check at every call.
            void Attach(CommandBarButton button, _CommandBarButtonEvents_ClickEventHandler handler)
            {
                if(button != null)
                {
                    button.Click += handler;
                }
            }

            // Adapts the click signature to RefreshQuanovelData, which refreshes every data set in
            // the active workbook.
            void RefreshAllClick(CommandBarButton ctrl, ref bool cancelDefault) => RefreshQuanovelData();

            Attach(m_menuDataSetNew, MenuDataSetNewClick);
            Attach(m_toolbarDataSetNew, MenuDataSetNewClick);
            Attach(m_menuOverviewNew, MenuOverviewClick);
            Attach(m_toolbarOverviewNew, MenuOverviewClick);
            Attach(m_toolbarImportNew, MenuImportNewClick);
            Attach(m_menuReportNew, MenuReportsClick);
            Attach(m_toolbarReportNew, MenuReportsClick);
            Attach(m_menuReportUpdate, MenuReportUpdateClick);
            Attach(m_toolbarReportUpdate, MenuReportUpdateClick);
            Attach(m_menuDataSetEdit, MenuDataSetEditClick);
            Attach(m_toolbarDataSetEdit, MenuDataSetEditClick);
            Attach(m_menuDataSetRefreshAll, RefreshAllClick);
            Attach(m_toolbarDataSetRefreshAll, RefreshAllClick);
            Attach(m_menuInHouseUpload, MenuInHouseUploadClick);
            Attach(m_toolbarInHouseUpload, MenuInHouseUploadClick);
            Attach(m_menuInHouseSelectedUpload, MenuInHouseSelectedUploadClick);
            Attach(m_toolbarInHouseSelectedUpload, MenuInHouseSelectedUploadClick);
            Attach(m_menuInHouseCreateTemplate, MenuInHouseCreateTemplateClick);
            Attach(m_toolbarInHouseCreateTemplate, MenuInHouseCreateTemplateClick);
            Attach(m_menuInHouseModifyTemplate, MenuInHouseModifyTemplateClick);
            Attach(m_toolbarInHouseModifyTemplate, MenuInHouseModifyTemplateClick);
            Attach(m_menuItemSettings, MenuItemSettingsClick);
            Attach(m_toolbarItemSettings, MenuItemSettingsClick);
            Attach(m_menuHelp, MenuHelpClick);
            Attach(m_toolbarHelp, MenuHelpClick);
            Attach(m_menuFeedback, MenuFeedbackClick);
            Attach(m_toolbarFeedback, MenuFeedbackClick);
            Attach(m_menuAbout, MenuAboutClick);
            Attach(m_toolbarAbout, MenuAboutClick);
        }

        void IDTExtensibility2.OnAddInsUpdate(ref Array custom)
        {
        }

        void IDTExtensibility2.OnStartupComplete(ref Array custom)
        {
        }

        void IDTExtensibility2.OnBeginShutdown(ref Array custom)
        {
        }
        #endregion
        #endregion

        /// <summary>
        /// Public entry that runs the same full refresh as the Refresh buttons, with onlyNewObjects
        /// false. Invoke runs synchronously on this thread, so the window facade is disposed only
        /// after the refresh returns.
        /// </summary>
        public void RefreshQuanovelData()
        {
            using (IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource))
            {
                InvokeOnAndSetupDispatcherThread(() => RefreshAllDataSetsHelper(false, window));
            }
        }

        public void UploadQuanovelInHouseData(
            [Optional] object range)
        {
            // Any argument that is not an Excel range, including a missing one, becomes null. Null
            // is also what the upload-all commands pass to the same helper.
            Range r = range as Range;
            LoadInHouseDataHelper(r);
        }

        public bool SelfTest()
        {
            return m_addInLoadedOk;
        }

        /// <summary>
        /// Writes XML into an existing embedded data store. The Object property is read inside the
        /// culture scope. If the object does not expose IEmbeddedDataStore, nothing is written and
        /// false is returned.
        /// </summary>
        public bool CreateDataSet(string xmlValue, OLEObject oleObject)
        {
            IEmbeddedDataStore dataStore;
            using (m_cultureChanger.ChangeCulture())
            {
                dataStore = oleObject.Object as IEmbeddedDataStore;
            }
            if(dataStore == null)
            {
                return false;
            }
            dataStore.Data = xmlValue;
            return true;
        }

        #region Adx properties

        /// <summary>
        /// Gives the client name and version from the container, formatted with the invariant
        /// culture. It is null whenever OnConnection did not finish successfully.
        /// </summary>
        public string ClientVersion
        {
            get
            {
                if(m_addInLoadedOk)
                {
                    IApplicationInformation info = Container.Resolve<IApplicationInformation>();
                    return string.Format(CultureInfo.InvariantCulture, "Application name: {0}, version number: {1}",
                        info.ClientApplicationName, info.ClientApplicationVersion);
                }
                return null;
            }
        }
        #endregion

        #endregion

        #region IRibbonExtensibility

        /// <summary>
        /// Excel asks for the ribbon markup through this call, and the same resource comes back
        /// whatever ribbonId is passed.
        /// </summary>
        string IRibbonExtensibility.GetCustomUI(
            string ribbonId)
        {
            return Resources.XLRibbon;
        }

        /// <summary>
        /// A request goes out only when sign-in and the other prerequisites pass. A user who
        /// cancels the sign-in dialog therefore sends none.
        /// </summary>
        private void OnRtdRequestUpdate(bool update)
        {
            if(EnsurePrerequisite())
            {
                RtdUpdateRequest?.Invoke(this, new RtdUpdateEventArgs(update));
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Creates everything on first use: a WPF App for the dialogs, then the bootstrapper, which
        /// runs through the current thread's dispatcher. BootstrapperInstance is assigned only
        /// after Run returns, so if Run throws it stays null and the next access tries again.
        /// </summary>
        internal static IUnityContainer Container
        {
            get
            {
                if(BootstrapperInstance == null)
                {
                    if(AppInstance == null)
                    {
                        AppInstance = new App();
                    }
                    ExcelBootstrapper bootstrapper = new ExcelBootstrapper(ApplicationSource);
                    InvokeOnAndSetupDispatcherThread(() => bootstrapper.Run());
                    BootstrapperInstance = bootstrapper;
                }
                return BootstrapperInstance.Container;
            }
        }

        /// <summary>
        /// Called by an embedded object for its client site. The facade reads the worksheet through
        /// the dynamic client site, so a failure there surfaces as RuntimeBinderException and is
        /// reported here. Other exceptions leave the method.
        /// </summary>
        void IBelnetorExcelAddInCommand.Refresh(
            string objectName,
            dynamic clientSite)
        {
            try
            {
                using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, clientSite))
                {
                    InvokeOnAndSetupDispatcherThread(() => UpdateSelectionHelper(objectName, window));
                }
            }
            catch(RuntimeBinderException exception)
            {
                m_errorSink.ReportError(exception, "Error requesting the active worksheet.");
            }
        }

        /// <summary>
        /// Same pattern as Refresh, except that ShowSeriesEditHelper opens the editor that matches
        /// the object's data store type.
        /// </summary>
        void IBelnetorExcelAddInCommand.Edit(
            string objectName,
            dynamic clientSite)
        {
            try
            {
                using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, clientSite))
                {
                    InvokeOnAndSetupDispatcherThread(() => ShowSeriesEditHelper(objectName, window));
                }
            }
            catch(RuntimeBinderException exception)
            {
                m_errorSink.ReportError(exception, "Error requesting the active worksheet.");
            }
        }

        /// <summary>
        /// The selection works only from the object name and the active sheet. The client site is
        /// released afterward, and only when one was passed.
        /// </summary>
        void IBelnetorExcelAddInCommand.SelectRange(
           string objectName,
           dynamic clientSite)
        {
            InvokeOnAndSetupDispatcherThread(() => SelectObjectRange(objectName));
            if(clientSite != null)
            {
                Marshal.ReleaseComObject(clientSite);
            }
        }

        void IBelnetorExcelAddInCommand.RefreshAsync(
            dynamic clientSite)
        {
            try
            {
                IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, clientSite);
                // BeginInvoke queues the refresh at Background priority and returns
                // immediately to the COM caller. The refresh only runs once this thread's
                // dispatcher pumps messages, and it uses onlyNewObjects = true. The window is
                // disposed once the queued refresh has run.
                Dispatcher.CurrentDispatcher.BeginInvoke(() =>
                                                         {
                                                             using(window)
                                                             {
                                                                 RefreshAllDataSetsHelper(true, window);
                                                             }
                                                         },
                                                         DispatcherPriority.Background);
            }
            catch(RuntimeBinderException exception)
            {
                // Only binding failures from the dynamic client site are caught here. An exception
                // inside the queued refresh happens later on the dispatcher, outside this try.
                m_errorSink.ReportError(exception, "Error requesting the active worksheet.");
            }
        }

        private void CreateToolBar()
        {
            // Every step sits inside one try. A failure is logged when error logging is on and
            // then rethrown, so OnConnection's catch reports it and the load fails.
            try {
                CommandBarControl ctrl;

                // CommandBars is 1-based. A bar named "Quanovel" left from an earlier session is
                // deleted first so the new bar does not clash with it.
                for (int i = 1; i <= ApplicationObject.CommandBars.Count; ++i) {
                    if (ApplicationObject.CommandBars[i].Name == "Quanovel") {
                        var quanoVelCommandBar = ApplicationObject.CommandBars["Quanovel"];
                        quanoVelCommandBar.Delete();
						break;
                    }
                }

                // The bar is added at the top and marked temporary by the last argument, so Excel
                // does not keep it between sessions. The loop above still clears any bar of the
                // same name that is left over.
                m_mainToolBar = ApplicationObject.CommandBars.Add("Quanovel", MsoBarPosition.msoBarTop,
                                                                  MsoBarType.msoBarTypeNormal, true);

                m_mainToolBar.Visible = true;

                // Each button is added at the end, with Type.Missing for id, parameter and
                // position, so the buttons appear in the order they are created here. FaceId picks
                // a built-in icon, and BeginGroup draws a separator before a button.
                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarOverviewNew = (CommandBarButton)ctrl;
                m_toolbarOverviewNew.FaceId = 433;
                m_toolbarOverviewNew.TooltipText = "Add a new overview data set";
                m_toolbarOverviewNew.Caption = "Overview";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarDataSetNew = (CommandBarButton)ctrl;
                m_toolbarDataSetNew.FaceId = 435;
                m_toolbarDataSetNew.TooltipText = "Add a new time series data set";
                m_toolbarDataSetNew.Caption = "All series";
                
                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarImportNew = (CommandBarButton)ctrl;
                m_toolbarImportNew.FaceId = 23;
                m_toolbarImportNew.TooltipText = "Add a data set from Quanovel document";
                m_toolbarImportNew.Caption = "Import";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarReportNew = (CommandBarButton)ctrl;
                // BeginGroup starts a new group at Report, Edit, Upload all, Settings and Help.
                m_toolbarReportNew.BeginGroup = true;
                m_toolbarReportNew.FaceId = 488;
                m_toolbarReportNew.TooltipText = "Add a new report data set";
                m_toolbarReportNew.Caption = "Report";
                
                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarDataSetEdit = (CommandBarButton)ctrl;
                m_toolbarDataSetEdit.BeginGroup = true;
                m_toolbarDataSetEdit.FaceId = 162;
                m_toolbarDataSetEdit.TooltipText = "Edit the selected data set";
                m_toolbarDataSetEdit.Caption = "Edit selected data set";

                
                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarDataSetRefreshAll = (CommandBarButton)ctrl;
                m_toolbarDataSetRefreshAll.FaceId = 1020;
                m_toolbarDataSetRefreshAll.TooltipText = "Update all data sets and charts in the workbook";
                m_toolbarDataSetRefreshAll.Caption = "Refresh";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                // Here BeginGroup is set through ctrl before the cast, which has the same effect
                // as setting it through the typed field.
                ctrl.BeginGroup = true;
                m_toolbarInHouseUpload = (CommandBarButton)ctrl;
                m_toolbarInHouseUpload.FaceId = 582;
                m_toolbarInHouseUpload.TooltipText = "Upload all templates";
                m_toolbarInHouseUpload.Caption = "Upload all templates";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarInHouseSelectedUpload = (CommandBarButton)ctrl;
                m_toolbarInHouseSelectedUpload.FaceId = 581;
                m_toolbarInHouseSelectedUpload.TooltipText = "Upload the selected in-house templates";
                m_toolbarInHouseSelectedUpload.Caption = "Upload selected templates";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarInHouseCreateTemplate = (CommandBarButton)ctrl;
                m_toolbarInHouseCreateTemplate.FaceId = 530;
                m_toolbarInHouseCreateTemplate.TooltipText = "Create in-house template";
                m_toolbarInHouseCreateTemplate.Caption = "Create template";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarInHouseModifyTemplate = (CommandBarButton)ctrl;
                m_toolbarInHouseModifyTemplate.FaceId = 162;
                m_toolbarInHouseModifyTemplate.TooltipText = "Edit the selected in-house template";
                m_toolbarInHouseModifyTemplate.Caption = "Edit template";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                ctrl.BeginGroup = true;
                m_toolbarItemSettings = (CommandBarButton)ctrl;
                m_toolbarItemSettings.FaceId = 222;
                m_toolbarItemSettings.TooltipText = "Open the settings dialog";
                m_toolbarItemSettings.Caption = "Settings";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarFeedback = (CommandBarButton)ctrl;
                m_toolbarFeedback.FaceId = 688;
                m_toolbarFeedback.TooltipText = "Send a message to support";
                m_toolbarFeedback.Caption = "Message";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                ctrl.BeginGroup = true;
                m_toolbarHelp = (CommandBarButton)ctrl;
                m_toolbarHelp.FaceId = 983;
                m_toolbarHelp.TooltipText = "Shows the online help in the default browser";
                m_toolbarHelp.Caption = "Help";

                ctrl = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing,
                                                  Type.Missing, true);
                m_toolbarAbout = (CommandBarButton)ctrl;
                m_toolbarAbout.FaceId = 487;
                m_toolbarAbout.TooltipText = "Show the About dialog";
                m_toolbarAbout.Caption = "About";
            }
            catch (Exception ex) {
                // Logged only when the error level is enabled. The bare throw keeps the original
                // stack for OnConnection's handler.
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(ex, "Could not create Quanovel toolbar (None Ribbon)");
                }

                throw;
            }
        }

        private void CreateNoneRibbonMenu()
        {
            try {
                // The classic main menu is looked up by its fixed name. The null check turns a
                // missing bar into an ArgumentException, which the catch below logs and rethrows.
                m_mainMenuBar = ApplicationObject.CommandBars["Worksheet Menu Bar"];
                if(m_mainMenuBar == null)
                {
                    throw new ArgumentException("Could not find Worksheet Menu Bar in CommandBars collection");
                }

                // This walks the menu bar from the end and removes trailing entries captioned
                // "Quanovel". It stops at the first other caption, so earlier entries are kept,
                // and count is then the insertion position for the new popup.
                int count = m_mainMenuBar.Controls.Count;
                for(; count > 0; count--)
                {
                    m_menuBarItem = m_mainMenuBar.Controls[count - 1];
                    if (m_menuBarItem.Caption != "Quanovel") {
                        break;
					}
                    m_menuBarItem.Delete(false);
                }

                // Added as a temporary popup at position count, so it sits where the removed
                // entries were. Its buttons are then added in the order listed below.
                m_menuBarItem = m_mainMenuBar.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing,
                                                           count, true);
                m_menuBarItem.Caption = "Quanovel";

                // Each entry is created through the popup's Controls collection and cast to
                // CommandBarButton, because Add returns the base control type. The & marks the
                // access key in each caption.
                CommandBarControl submenu =
                    ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                  Type.Missing, Type.Missing, true);
                submenu.Caption = "Add &time series...";
                submenu.Visible = true;
                m_menuDataSetNew = (CommandBarButton)submenu;
                m_menuDataSetNew.FaceId = 435;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.Caption = "Add &overview...";
                submenu.Visible = true;
                m_menuOverviewNew = (CommandBarButton)submenu;
                m_menuOverviewNew.FaceId = 433;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                // BeginGroup on Reports, Edit, Upload all, Settings and Help draws the separators
                // that split the menu into groups.
                submenu.BeginGroup = true;
                submenu.Caption = "Add &reports...";
                submenu.Visible = true;
                m_menuReportNew = (CommandBarButton)submenu;
                m_menuReportNew.FaceId = 488;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.BeginGroup = true;
                submenu.Caption = "&Edit selected data set...";
                submenu.Visible = true;
                m_menuDataSetEdit = (CommandBarButton)submenu;
                m_menuDataSetEdit.FaceId = 162;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.Caption = "Refresh &all";
                submenu.Visible = true;
                m_menuDataSetRefreshAll = (CommandBarButton)submenu;
                m_menuDataSetRefreshAll.FaceId = 1020;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.BeginGroup = true;
                submenu.Caption = "&Upload all templates...";
                submenu.Visible = true;
                m_menuInHouseUpload = (CommandBarButton)submenu;
                m_menuInHouseUpload.FaceId = 582;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.Caption = "Upload selected &templates...";
                submenu.Visible = true;
                m_menuInHouseSelectedUpload = (CommandBarButton)submenu;
                m_menuInHouseSelectedUpload.FaceId = 581;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.Caption = "&Create template...";
                submenu.Visible = true;
                m_menuInHouseCreateTemplate = (CommandBarButton)submenu;
                m_menuInHouseCreateTemplate.FaceId = 530;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.Caption = "E&dit template...";
                submenu.Visible = true;
                m_menuInHouseModifyTemplate = (CommandBarButton)submenu;
                m_menuInHouseModifyTemplate.FaceId = 162;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.BeginGroup = true;
                submenu.Caption = "&Settings...";
                submenu.Visible = true;
                m_menuItemSettings = (CommandBarButton)submenu;
                m_menuItemSettings.FaceId = 222;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.BeginGroup = true;
                submenu.Caption = "&Help";
                submenu.Visible = true;
                m_menuHelp = (CommandBarButton)submenu;
                m_menuHelp.FaceId = 983;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.Caption = "Send a &message to support...";
                submenu.Visible = true;
                m_menuFeedback = (CommandBarButton)submenu;
                m_menuFeedback.FaceId = 688;

                submenu = ((CommandBarPopup)m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Type.Missing,
                                                                        Type.Missing, Type.Missing, true);
                submenu.Caption = "&About";
                submenu.Visible = true;
                m_menuAbout = (CommandBarButton)submenu;
                m_menuAbout.FaceId = 487;
            }
            catch (Exception ex) {
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(ex, "Could not create Quanovel menu (None Ribbon)");
                }

                throw;
            }
        }

        /// <summary>
        /// The classic report update button and the ribbon's RtdUpdate both end in
        /// OnRtdRequestUpdate with update set to true.
        /// </summary>
        private void MenuReportUpdateClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                InvokeOnAndSetupDispatcherThread(() => OnRtdRequestUpdate(true));
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error requesting RTD data.");
            }
        }

        private void MenuReportsClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                // The facade is built before the dispatcher call and disposed after it. The call
                // is synchronous, so ShowReportHelper has already returned by the time the facade
                // is disposed.
                using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource))
                {
                    InvokeOnAndSetupDispatcherThread(() => ShowReportHelper(window));
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the report.");
            }
        }

        /// <summary>
        /// Upload all passes a null range, the same value UploadQuanovelInHouseData passes for a
        /// missing or non-range argument.
        /// </summary>
        private void MenuInHouseUploadClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                InvokeOnAndSetupDispatcherThread(() => LoadInHouseDataHelper(null));
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error uploading in house data.");
            }
        }

        private void MenuInHouseSelectedUploadClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                // The helper method group is passed straight to the dispatcher, and it opens its
                // own error scope.
                InvokeOnAndSetupDispatcherThread(LoadSelectedInHouseDataHelper);
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error uploading in house data.");
            }
        }

        private void MenuInHouseCreateTemplateClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                InvokeOnAndSetupDispatcherThread(CreateInHouseTemplateHelper);
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error creating in house template.");
            }
        }

        private void MenuInHouseModifyTemplateClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                InvokeOnAndSetupDispatcherThread(ModifyInHouseTemplateHelper);
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error modifing the house template.");
            }
        }

        private void MenuItemSettingsClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                // The scope from EnableErrors opens before the dispatcher call and is disposed
                // after it, so it covers everything the settings dialog does.
                using(EnableErrors())
                {
                    InvokeOnAndSetupDispatcherThread(() => ShowSettingsHelper());
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the settings dialog.");
            }
        }

        private void MenuHelpClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using(EnableErrors())
                {
                    InvokeOnAndSetupDispatcherThread(() => ShowHelpHelper());
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the online help.");
            }
        }

        private void MenuFeedbackClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using(EnableErrors())
                {
                    InvokeOnAndSetupDispatcherThread(() => SendFeedbackHelper());
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the feedback dialog.");
            }
        }

        private void MenuAboutClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using(EnableErrors())
                {
                    InvokeOnAndSetupDispatcherThread(() => ShowAboutHelper());
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the about dialog.");
            }
        }

        private void MenuOverviewClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using(EnableErrors())
                {
                    // The error scope is opened outside the window facade, so the facade is
                    // disposed first and the scope closes last.
                    using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource))
                    {
                        InvokeOnAndSetupDispatcherThread(() => ShowOverviewHelper(window));
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the overview dialog.");
            }
        }

        private void MenuDataSetNewClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using(EnableErrors())
                {
                    using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource))
                    {
                        InvokeOnAndSetupDispatcherThread(() => ShowDataSetHelper(window));
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing Select Series dialog.");
            }
        }

        private void MenuDataSetEditClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using(EnableErrors())
                {
                    using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource))
                    {
                        InvokeOnAndSetupDispatcherThread(() => EditSelectedDataSetHelper(window));
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing Select Series dialog.");
            }
        }

        /// <summary>
        /// Both flags are false here, the same call the ribbon's RefreshSelectedDataSet makes.
        /// RefreshSomeDataSets differs only by passing true as the last flag.
        /// </summary>
        private void MenuDataSetRefreshSelected(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using(EnableErrors())
                {
                    using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource))
                    {
                        InvokeOnAndSetupDispatcherThread(() => RefreshSelectedDataSetHelper(window, false, false));
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error updating series.");
            }
        }

        /// <summary>
        /// The same full refresh as RefreshQuanovelData, but wrapped in the error scope and this
        /// handler's catches.
        /// </summary>
        private void MenuDataSetRefreshAll(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using(EnableErrors())
                {
                    using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource))
                    {
                        InvokeOnAndSetupDispatcherThread(
                            () => RefreshAllDataSetsHelper(false, window));
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error updating series.");
            }
        }

        /// <summary>
        /// Ribbon callbacks receive the pressed control and act only when its Id equals the
        /// expected button id. Any other id does nothing and raises no error.
        /// </summary>
        public void RtdUpdate(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("BelnetorRefreshButton"))
                    {
                        InvokeOnAndSetupDispatcherThread(() => OnRtdRequestUpdate(true));
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error updating RTD.");
            }
        }

        public void ShowReport(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    // Here the facade is given the ribbon control, unlike the classic handlers,
                    // which build it from the application alone.
                    using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, control))
                    {
                        InvokeOnAndSetupDispatcherThread(() => ShowReportHelper(window));
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the report.");
            }
        }

        public void ShowSettings(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("BelnetorServerButton"))
                    {
                        InvokeOnAndSetupDispatcherThread(() => ShowSettingsHelper());
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the settings dialog.");
            }
        }

        public void SendFeedback(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBFeedbackButton"))
                    {
                        InvokeOnAndSetupDispatcherThread(() => SendFeedbackHelper());
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing feedback dialog.");
            }
        }

        public void ShowHelp(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBHelpButton"))
                    {
                        // Called directly rather than through the dispatcher. It opens the browser
                        // only after the prerequisite check passes.
                        ShowHelpHelper();
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing help pages in default browser.");
            }
        }

        public void NewDataSet(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBNewDataSetButton"))
                    {
                        using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, control))
                        {
                            InvokeOnAndSetupDispatcherThread(() => ShowDataSetHelper(window));
                        }
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing Select Series dialog.");
            }
        }

        public void ShowOverview(IRibbonControl control)
        {
            // Unlike most ribbon callbacks, this one has no catch, so an exception from the
            // overview leaves the method to the ribbon that called it.
            using(EnableErrors())
            {
                if(control.Id.Equals("MBShowOverviewButton"))
                {
                    using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, control))
                    {
                        InvokeOnAndSetupDispatcherThread(() => ShowOverviewHelper(window));
                    }
                    return;
                }
            }
        }

        public void ShowAbout(IRibbonControl control)
        {
            // Also without a catch, so exceptions from the about dialog propagate to the caller.
            using(EnableErrors())
            {
                if(control.Id.Equals("MBAboutButton"))
                {
                    InvokeOnAndSetupDispatcherThread(() => ShowAboutHelper());
                }
            }
        }

        public void EditSelectedDataSet(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBEditSelectedDataSetButton"))
                    {
                        using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, control))
                        {
                            InvokeOnAndSetupDispatcherThread(() => EditSelectedDataSetHelper(window));
                        }
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error editing the data store.");
            }
        }

        public void CreateInHouseTemplate(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBInhouseCreateTemplateButton"))
                    {
                        // Template creation and editing from the ribbon pass the helper method
                        // group directly, and each helper runs its own guards.
                        InvokeOnAndSetupDispatcherThread(CreateInHouseTemplateHelper);
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error creating in-house template.");
            }
        }

        public void ModifyInHouseTemplate(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBInhouseModifyTemplateButton"))
                    {
                        InvokeOnAndSetupDispatcherThread(ModifyInHouseTemplateHelper);
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error modifing in-house template.");
            }
        }

        public void OpenDocument(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBOpenDataSetButton"))
                    {
                        InvokeOnAndSetupDispatcherThread(() => ShowOpenDocumentDialog(control));
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error when trying to open quanovel document.");
            }
        }

        private void ShowOpenDocumentDialog(IRibbonControl ribbonControl)
        {
            // The cell-editing check runs before the prerequisites, so a user who is editing a
            // cell is never asked to sign in first.
            if(IsExcelIsInEditingMode(CellEditingErrorTextCreateTemplate))
            {
                return;
            }

            if(EnsurePrerequisite())
            {
                using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, ribbonControl))
                {
                    // BootstrapperInstance is read directly. EnsurePrerequisite has just resolved
                    // from Container, which sets it. The import starts with no existing object.
                    InvokeOnAndSetupDispatcherThread(() =>
                        BootstrapperInstance.Container.Resolve<IImportDocumentController>().Import(null, window));
                }
            }
        }

        public void LoadInHouseData(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBInhouseLoadDataButton"))
                    {
                        // The same null-range upload as the classic Upload all button.
                        InvokeOnAndSetupDispatcherThread(() => LoadInHouseDataHelper(null));
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error loading in-house data.");
            }
        }

        public void LoadSelectedInHouseData(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBInhouseLoadSelectedDataButton"))
                    {
                        InvokeOnAndSetupDispatcherThread(LoadSelectedInHouseDataHelper);
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error loading in-house data.");
            }
        }

        /// <summary>
        /// Resolves the modal dialog host and returns the scope it opens. Callers hold the scope in
        /// using, so it is disposed even when the command throws. Helpers open their own scope
        /// inside the handler's, so scopes nest.
        /// </summary>
        private IDisposable EnableErrors()
        {
            return Container.Resolve<ExcelModalDialogHost>().EnableErrorNotification();
        }

        public void RefreshAllDataSets(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBRefreshAllDataSetsButton"))
                    {
                        using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, control))
                        {
                            InvokeOnAndSetupDispatcherThread(
                                () => RefreshAllDataSetsHelper(false, window));
                        }
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error refreshing the data store.");
            }
        }

        /// <summary>
        /// Reads a flag from the current user's registry key. A missing key gives false, and any
        /// stored value other than zero gives true. The value is cast directly to int, so the cast
        /// takes a DWORD value.
        /// </summary>
        private bool CheckAnyDiscontinued()
        {
            using (var subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Quanovel Financial\OLE"))
            {
                if (subKey != null)
                {
                    var value = subKey.GetValue("Discontinued");
                    int i = (int)value;
                    return i != 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Refreshes every sheet's objects while checking them for discontinued series, then tells
        /// the user the outcome in a message box.
        /// </summary>
        public void RefreshAndCheckAllDataSets(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBRefreshAndCheckDataSetsButtonSelected"))
                    {
                        using IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource);
                        // The discontinued check takes no window. It reads the active workbook and
                        // window from the application itself.
                        InvokeOnAndSetupDispatcherThread(RefreshAllDataSetsAndCheckForDiscontinuedHelper);
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error refreshing the data store.");
            }
        }

        public void RefreshSomeDataSets(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBRefreshAllDataSetsButtonSelected"))
                    {
                        using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource))
                        {
                            // The last flag is true here, while the plain selected refresh passes
                            // false.
                            InvokeOnAndSetupDispatcherThread(() => RefreshSelectedDataSetHelper(window, false, true));
                            // The selection is read after the data sets are refreshed. Only when
                            // it is a cell range are the worksheet functions in that range
                            // recalculated as well, for the active workbook.
                            Object range = ApplicationObject.Selection;
                            if(range is Range)
                            {
                                InvokeOnAndSetupDispatcherThread(() =>
                                    m_udfRefresher.RefreshExplicit(ApplicationObject.ActiveWorkbook, (Range)range));
                            }
                        }
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error refreshing the data store.");
            }
        }

        public void RefreshSelectedDataSet(IRibbonControl control)
        {
            try
            {
                using(EnableErrors())
                {
                    if(control.Id.Equals("MBRefreshSelectedDataSetButton"))
                    {
                        using(IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, control))
                        {
                            InvokeOnAndSetupDispatcherThread(() => RefreshSelectedDataSetHelper(window, false, false));
                        }
                    }
                }
            }
            catch (UserErrorException ex)
            {
                m_errorSink.ReportUserError(ex);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error refreshing the data store.");
            }
        }

        #region Helpers

        private void EditSelectedDataSetHelper(IExcelWindowFacade window)
        {
            using(EnableErrors())
            {
                if(EnsurePrerequisite())
                {
                    // Takes the first OLE object in the selection. With nothing suitable selected,
                    // the null-conditional chain yields null and EditOleObject returns without a
                    // message.
                    var oleObject = GetOleObjectFromSelection()?.FirstOrDefault();
                    EditOleObject(oleObject, window);
                }
            }
        }

        private void CreateInHouseTemplateHelper()
        {
            using(EnableErrors())
            {
                if(IsExcelIsInEditingMode(CellEditingErrorTextCreateTemplate))
                {
                    return;
                }

                if(EnsurePrerequisite())
                {
                    // The usage counter goes up before the controller opens, so a cancelled dialog
                    // still counts.
                    m_usageCounter.Increment("Excel.InHouse.CreateTemplate");
                    InvokeOnAndSetupDispatcherThread(() =>
                        BootstrapperInstance.Container.Resolve<ICreateInHouseTemplateController>()
                                        .CreateTemplate());
                }
            }
        }

        private void ModifyInHouseTemplateHelper()
        {
            using(EnableErrors())
            {
                if(IsExcelIsInEditingMode(CellEditingErrorTextEditTemplate))
                {
                    return;
                }

                if(EnsurePrerequisite())
                {
                    // Counted at the same point as template creation, before the dialog opens.
                    m_usageCounter.Increment("Excel.InHouse.ModifyTemplate");
                    InvokeOnAndSetupDispatcherThread(() =>
                        BootstrapperInstance.Container.Resolve<ICreateInHouseTemplateController>()
                                        .ModifyTemplate());
                }
            }
        }

        private void LoadSelectedInHouseDataHelper()
        {
            using(EnableErrors())
            {
                if(EnsurePrerequisite())
                {
                    using(m_cultureChanger.ChangeCulture())
                    {
                        // With no open workbook there is no selection to read, so this returns
                        // without a message.
                        if(ApplicationObject.Workbooks.Count == 0)
                        {
                            return;
                        }
                        Object range = ApplicationObject.Selection;

                        // A selection that is not a range, such as a chart or a shape, gets the
                        // user error below. Only a range reaches the loader, and the usage count
                        // goes up after the loader call returns.
                        if(range is Range selectedRange)
                        {
                            InvokeOnAndSetupDispatcherThread(() =>
                                        BootstrapperInstance.Container
                                            .Resolve<IInHouseLoaderController>()
                                            .LoadSelectedExcelData(selectedRange));
                            m_usageCounter.Increment("Excel.InHouse.UploadSelected");
                            return;
                        }
                        m_errorSink.ReportUserError("No Quanovel in-house series found to upload");
                    }
                }
            }
        }

        private void ShowSeriesEditHelper(string objectName, IExcelWindowFacade window)
        {
            using(EnableErrors())
            {
                if(EnsurePrerequisite())
                {
                    // The object name comes from the embedded object's own Edit command. The
                    // lookup runs on the window's active sheet, and a null result makes
                    // EditOleObject do nothing.
                    OLEObject oleObject = GetOleObjectFromObjectName(objectName, window);
                    EditOleObject(oleObject, window);
                }
            }
        }

        /// <summary>
        /// objectName must have exactly three '!'-separated parts, and the third must be non-empty.
        /// Spaces are stripped and "Quanovel_" is prefixed to find the sheet name. For example,
        /// "Book1!Sheet1!My Data" becomes "Quanovel_MyData".
        /// </summary>
        private void SelectObjectRange(string objectName)
        {
            string[] parts = objectName.Split('!');
            if(parts.Length != 3)
            {
                // Not in desired format
                return;
            }
            string rangeName = parts[2];
            if(string.IsNullOrEmpty(rangeName))
            {
                return;
            }

            // The name lookup and the selection both run inside the culture scope. A failed
            // selection is only logged, so the command ends quietly.
            using(m_cultureChanger.ChangeCulture())
            {
                string newName = "Quanovel_" + rangeName.Replace(" ", string.Empty);
                var sheet = ApplicationObject.ActiveSheet as _Worksheet;
                // sheet is null when the active sheet is not a worksheet, for example a chart
                // sheet, and then the name lookup is skipped.
                Name name = sheet?.Names.Item(newName);
                if(name == null)
                {
                    return;
                }

                var range = sheet.Range[name.Name];
                if(range == null)
                {
                    return;
                }

                try
                {
                    range.Select();
                }
                catch (Exception ex)
                {
                    m_logger.LogError(ex, "Unable to select range");
                }
            }
        }

        private void EditOleObject(OLEObject oleObject, IExcelWindowFacade window)
        {
            // Does nothing for a null object or for one whose Object is not an embedded data
            // store. Object is read inside the culture scope, as in CreateDataSet.
            if(oleObject == null)
            {
                return;
            }

            IEmbeddedDataStore dataStore;

            using(m_cultureChanger.ChangeCulture())
            {
                dataStore = oleObject.Object as IEmbeddedDataStore;
            }

            if(dataStore != null)
            {
                Action action = GetAppropriateActionFromDataStore(dataStore, oleObject, window);
                // The chosen action runs through the dispatcher only when the type was recognised.
                // A null action means the unknown-type message has already been shown.
                if(action != null)
                {
                    InvokeOnAndSetupDispatcherThread(action);
                }
            }
        }

        /// <summary>
        /// Checks the types in a fixed order, overview, document, report, then time series, and the
        /// first match wins. The usage count is recorded when the action is chosen, not when it
        /// runs. The time series editor takes the raw OLEObject, while the other three take a
        /// facade around it.
        /// </summary>
        private Action GetAppropriateActionFromDataStore(IEmbeddedDataStore dataStore, OLEObject oleObject, IExcelWindowFacade window)
        {
            using(EnableErrors())
            {
                if(EntityDataStore.IsEmbeddedDataStoreOverview(dataStore))
                {
                    m_usageCounter.Increment("Excel.Overview.Edit");
                    return () => Container.Resolve<IOverviewController>().ShowOverview(new OleObjectFacade(oleObject), window);
                }
                if(EntityDataStore.IsEmbeddedDataStoreDocument(dataStore))
                {
                    m_usageCounter.Increment("Excel.Document.Edit");
                    return () => Container.Resolve<IImportDocumentController>().Import(new OleObjectFacade(oleObject), window);
                }
                if(EntityDataStore.IsEmbeddedDataStoreReport(dataStore))
                {
                    m_usageCounter.Increment("Excel.Report.Edit");
                    return () => Container.Resolve<IReportBrowserController>().ShowDialog(new OleObjectFacade(oleObject), window);
                }
                if(EntityDataStore.IsEmbeddedDataStoreTimeSeries(dataStore))
                {
                    m_usageCounter.Increment("Excel.TimeSeries.Edit");
                    return () => Container.Resolve<ISelectSeriesController>().ShowDialog(oleObject, window);
                }
                m_messageBoxFacade.ShowDialog(
                    "Unknown type of data set. Perhaps it was created by a later version of Quanovel.",
                    "Quanovel Add-in", MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }
        }

        /// <summary>
        /// Uses the same type order as GetAppropriateActionFromDataStore and builds the counter key
        /// from the type and the action. The default gives keys such as "Excel.Report.Refresh", and
        /// an action of "Edit" gives "Excel.Report.Edit". Unknown types show the message and return
        /// false.
        /// </summary>
        private bool ValidateAndIncrementDataStoreUsage(IEmbeddedDataStore dataStore, string action = "Refresh")
        {
            if(EntityDataStore.IsEmbeddedDataStoreOverview(dataStore))
            {
                m_usageCounter.Increment("Excel.Overview." + action);
                return true;
            }
            if(EntityDataStore.IsEmbeddedDataStoreDocument(dataStore))
            {
                m_usageCounter.Increment("Excel.Document." + action);
                return true;
            }
            if(EntityDataStore.IsEmbeddedDataStoreReport(dataStore))
            {

                m_usageCounter.Increment("Excel.Report." + action);
                return true;
            }
            if(EntityDataStore.IsEmbeddedDataStoreTimeSeries(dataStore))
            {
                m_usageCounter.Increment("Excel.TimeSeries." + action);
                return true;
            }
            m_messageBoxFacade.ShowDialog(
                "Unknown type of data set. Perhaps it was created by a later version of Quanovel.",
                "Quanovel Add-in", MessageBoxButton.OK, MessageBoxImage.Hand);

            return false;
        }

        private void ShowTaskProgressDialog(IExcelWindowFacade window)
        {
            using(EnableErrors())
            {
                // The progress dialog appears only while the data store still holds tasks. With
                // none left, the refresh ends without a dialog.
                if(m_entityDataStore.Tasks.Count > 0)
                {
                    ICalculationProgressController progressController =
                        Container.Resolve<ICalculationProgressController>();

                    using(m_cultureChanger.ChangeCulture())
                    {
                        InvokeOnAndSetupDispatcherThread(() => progressController.ShowDialog(m_entityDataStore.Tasks, window));
                    }
                }
            }
        }

        /// <summary>
        /// Dispatcher.CurrentDispatcher creates a dispatcher for the calling thread if it has none.
        /// Invoke from that same thread runs the action at once and waits for it, so nested calls
        /// run inline and all work stays on the thread Excel called on.
        /// </summary>
        private static void InvokeOnAndSetupDispatcherThread(Action action)
        {
            Dispatcher.CurrentDispatcher.Invoke(action);
        }

        private OLEObject GetOleObjectFromObjectName(string objectName, IExcelWindowFacade window)
        {
            using(m_cultureChanger.ChangeCulture())
            {
                _Worksheet sheet = window.ActiveSheet;
                if(sheet != null)
                {
                    // Keeps the text after the last '!': "Book1!Sheet1!Chart 3" gives "Chart 3". A
                    // name without '!' is used whole, because LastIndexOf returns -1 and
                    // Substring(0) keeps everything.
                    string oleObjectName = objectName.Substring(objectName.LastIndexOf("!", StringComparison.Ordinal) + 1);
                    var oleObject = sheet.OLEObjects(oleObjectName) as OLEObject;

                    if(oleObject != null)
                    {
                        return oleObject;
                    }

                    if(m_logger.IsDebugEnabled)
                    {
                        m_logger.LogDebug($"Could not get the OLEObject from object string, {objectName}.");
                    }
                }
                else if(m_logger.IsDebugEnabled)
                {
                    m_logger.LogDebug($"Could not get the active sheet from object string, {objectName}.");
                }
                // Null is returned, with a debug log, when the sheet or the object is missing, and
                // the caller then does nothing.
                return null;
            }
        }

        /// <summary>
        /// ShowReportHelper, ShowDataSetHelper and ShowOverviewHelper share one shape: the
        /// cell-editing guard, the prerequisite check, then the dialog opened with no existing
        /// object.
        /// </summary>
        private void ShowReportHelper(IExcelWindowFacade window)
        {
            if(IsExcelIsInEditingMode(CellEditingErrorTextDataSet))
            {
                return;
            }
            if(EnsurePrerequisite())
            {
                InvokeOnAndSetupDispatcherThread(() =>
                    Container.Resolve<IReportBrowserController>().ShowDialog(null, window));
            }
        }

        private void ShowDataSetHelper(IExcelWindowFacade window)
        {
            if(IsExcelIsInEditingMode(CellEditingErrorTextDataSet))
            {
                return;
            }
            if(EnsurePrerequisite())
            {
                InvokeOnAndSetupDispatcherThread(() =>
                    Container.Resolve<ISelectSeriesController>().ShowDialog(null, window));
            }
        }

        private void ShowOverviewHelper(IExcelWindowFacade window)
        {
            if(IsExcelIsInEditingMode(CellEditingErrorTextDataSet))
            {
                return;
            }
            if(EnsurePrerequisite())
            {
                InvokeOnAndSetupDispatcherThread(() =>
                    Container.Resolve<IOverviewController>().ShowOverview(null, window));
            }
        }

        /// <summary>
        /// The result is the inverse of the helper's. True means Excel is editing a cell, and the
        /// user has already been shown the message. The text is built as "Please exit cell editing
        /// before {0}", for example "Please exit cell editing before adding a Quanovel dataset".
        /// </summary>
        private bool IsExcelIsInEditingMode(string message)
        {
            // The command may go ahead only when the helper answers that Excel is probably not
            // editing. The warning uses the plain WPF box, not the facade.
            if(!IsExcelMaybeNotInEditingMode())
            {
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, "Please exit cell editing before {0}", message),
                    "Cell is being edited", MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                return true;
            }
            return false;
        }

        private void ShowAboutHelper()
        {
            if(EnsurePrerequisite())
            {
                InvokeOnAndSetupDispatcherThread(() =>
                    Container.Resolve<IAboutBoxController>().ShowDialog());
            }
        }

        /// <summary>
        /// Opens the page built for the "content" key in the default browser. It runs without the
        /// dispatcher.
        /// </summary>
        private void ShowHelpHelper()
        {
            if(EnsurePrerequisite())
            {
                m_browser.BrowseTo(m_helpUriProvider.ConstructUri("content"));
            }
        }

        private void SendFeedbackHelper()
        {
            using(EnableErrors())
            {
                // Opens the feedback dialog without any prerequisite check, so it is available
                // before sign-in.
                m_feedbackController.ShowDialog();
            }
        }

        private void RefreshAllDataSetsHelper(bool onlyNewObjects, IExcelWindowFacade window)
        {
            using(EnableErrors())
            {
                if(EnsurePrerequisite())
                {
                    // The active window is captured before the loop and activated again afterward,
                    // but only when some object refresh returned true.
                    Window activeWindow = ApplicationObject.ActiveWindow;
                    bool activeOk = false;
                    using(m_cultureChanger.ChangeCulture())
                    {
                        m_usageCounter.Increment("Excel.All.Refresh");
                        Workbook wb = ApplicationObject.ActiveWorkbook;
                        if(wb == null)
                        {
                            // With no active workbook this returns before the RTD request and the
                            // progress dialog.
                            return;
                        }
                        foreach(object sheetObject in wb.Worksheets)
                        {
                            // Any item that is not a _Worksheet is skipped without counting.
                            var sheet = sheetObject as _Worksheet;
                            if(sheet != null)
                            {
                                var enumerable = sheet.OLEObjects() as IEnumerable;
                                if(enumerable == null)
                                {
                                    m_logger.LogError("Could not enumerate OLE objects since the collection was not enumerable");
                                    // A UserErrorException here ends the whole refresh, including
                                    // the function recalculation and the RTD request below. The
                                    // button handlers report it through the error sink.
                                    throw new UserErrorException("Failed to get a list of objects in the sheet.\n"
                                         + "This can happen if the display option for objects in this workbook is set " +
                                    "to 'Hide objects' in the Options|Advanced in Excel.");
                                }
                                // onlyNewObjects is passed through: the queued RefreshAsync path
                                // passes true, and the buttons pass false. The result is ORed, so
                                // a single true keeps activeOk true.
                                activeOk |= RefreshOleObjects(enumerable.Cast<OLEObject>(), onlyNewObjects, true);
                            }
                        }
                        // The worksheet functions of the whole workbook are recalculated once,
                        // after the objects on every sheet have been refreshed.
                        m_udfRefresher.RefreshExplicit(wb);
                    }

                    if((activeWindow != null) && activeOk)
                    {
                        activeWindow.Activate();
                    }

                    // OnRtdRequestUpdate checks the prerequisites again before it raises the
                    // event, and the progress dialog follows.
                    OnRtdRequestUpdate(true);
                    ShowTaskProgressDialog(window);
                }
            }
        }

        private void RefreshAllDataSetsAndCheckForDiscontinuedHelper()
        {
            using(EnableErrors())
            {
                if(EnsurePrerequisite())
                {
                    _Worksheet firstDiscontinuedSheet = null;

                    Window activeWindow = ApplicationObject.ActiveWindow;
                    bool activeOk = false;
                    int totalDiscontinued = 0;

                    CheckDiscontinuedResult result = null;

                    using(m_cultureChanger.ChangeCulture())
                    {
                        m_usageCounter.Increment("Excel.All.RefreshAndCheckForDiscontinued");
                        Workbook wb = ApplicationObject.ActiveWorkbook;
                        if(wb == null)
                        {
                            return;
                        }

                        foreach(object sheetObject in wb.Worksheets)
                        {
                            var sheet = sheetObject as _Worksheet;
                            if(sheet != null)
                            {
                                var enumerable = sheet.OLEObjects() as IEnumerable;

                                if(enumerable == null)
                                {
                                    m_logger.LogError("Could not enumerate OLE objects since the collection was not enumerable");
                                    throw new UserErrorException("Failed to get a list of objects in the sheet.\n"
                                         + "This can happen if the display option for objects in this workbook is set " +
                                    "to 'Hide objects' in the Options|Advanced in Excel.");
                                }

                                // The first sheet's result becomes the accumulator and later
                                // sheets are merged into it, so result holds the running totals of
                                // every sheet seen so far.
                                CheckDiscontinuedResult sheetResult = RefreshOleObjectsAndCheckDiscontinuedSeries(enumerable.Cast<OLEObject>());

                                if(result != null)
                                {
                                    result.Increment(sheetResult);
                                }
                                else
                                {
                                    result = sheetResult;
                                }

                                // result is cumulative, so AnyDiscontinued turns true on the first
                                // sheet with a discontinued series and stays true.
                                // firstDiscontinuedSheet therefore ends up as that sheet.
                                if(!activeOk && result.AnyDiscontinued)
                                {
                                    activeOk = true;
                                }

                                if(result.AnyDiscontinued && firstDiscontinuedSheet == null)
                                {
                                    firstDiscontinuedSheet = sheet;
                                }
                                // This adds the running total, not the sheet's own count. Sheets
                                // with 2 and then 3 give result totals of 2 and 5, and
                                // totalDiscontinued becomes 7. It is only compared with zero
                                // below.
                                totalDiscontinued += result.TotalDiscontinued;
                            }
                        }
                    }
                    if((activeWindow != null) && activeOk)
                    {
                        activeWindow.Activate();
                    }

                    // When no discontinued series is found anywhere, including a workbook with no
                    // worksheets, the information box appears before any sheet is selected.
                    if(totalDiscontinued == 0)
                    {
                        ShowMessageBox("No discontinued series in any charts or data sets found", "Discontinued series", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    if((firstDiscontinuedSheet != null) && (result != null))
                    {
                        // The first affected sheet is selected before the message box, so that
                        // sheet is showing behind it.
                        firstDiscontinuedSheet.Select();

                        string text = GetDiscontinuedCheckDialogText(result);

                        ShowMessageBox(text, "Discontinued series", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        ShowMessageBox("Discontinued series", "No charts or data sets found to check", 
                                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a singular or plural line for each kind and joins them with an explanation. One
        /// chart and no data sets gives "1 chart in this workbook contains discontinued series."
        /// followed by the chart explanation. Two data sets and three charts put the chart line
        /// first, then the data set line.
        /// </summary>
        private static string GetDiscontinuedCheckDialogText(CheckDiscontinuedResult result)
        {
            // With both counts at zero the text is empty, and the caller shows that empty text as
            // it is.
            if (result.DiscontinuedInDataSets == 0 && result.DiscontinuedInCharts == 0)
            {
                return String.Empty;
            }

            string dataSetsDiscontinuedText = String.Empty;
            string chartsDiscontinuedText = String.Empty;

            if (result.DiscontinuedInDataSets > 0)
            {
                if (result.DiscontinuedInDataSets == 1)
                {
                    dataSetsDiscontinuedText = "1 data set in this workbook contains discontinued series.";
                }
                else
                {
                    dataSetsDiscontinuedText = $"{result.DiscontinuedInDataSets} data sets in this workbook contain discontinued series.";
                }
            }

            if (result.DiscontinuedInCharts > 0)
            {
                if (result.DiscontinuedInCharts == 1)
                {
                    chartsDiscontinuedText = "1 chart in this workbook contains discontinued series.";
                }
                else
                {
                    chartsDiscontinuedText = $"{result.DiscontinuedInCharts} charts in this workbook contain discontinued series.";
                }
            }

            if (result.DiscontinuedInCharts == 0)
            {
                return dataSetsDiscontinuedText + "\n\nDiscontinued series stop receiving new data, so refreshing will not bring in new values.\n" +
                                                    "The first sheet with an affected dataset is selected. Affected data sets are colored yellow.\n" +
                                                    "Edit the data set to see details.";
            }

            if (result.DiscontinuedInDataSets == 0)
            {
                return chartsDiscontinuedText + "\n\nDiscontinued series stop receiving new data, so refreshing will not bring in new values.\n" +
                                                    "The first sheet with an affected chart is selected. Affected charts are tagged in yellow.";
            }

            // Both dataset and charts
            return chartsDiscontinuedText + "\nAffected charts are tagged in yellow.\n\n" +
                    dataSetsDiscontinuedText + "\nAffected data sets are colored yellow. Edit the data set to see details.\n\n" +
                    "Discontinued series stop receiving new data, so refreshing will not bring in new values.\n" +
                    "The first sheet with an affected chart or data set is selected.";
        }

        private static bool RefreshEmbeddedChart(ref bool firstVerb, OLEObject oleObject, bool checkDiscontinued)
        {
            try {
                // Sends the primary verb first, then one numeric verb. The first object in a pass
                // gets one verb and clears firstVerb through the ref, and later objects get the
                // other verb. checkDiscontinued chooses which pair is used.
                oleObject.Verb(XlOLEVerb.xlVerbPrimary);
                if (checkDiscontinued)
                {
                    if (firstVerb)
                    {
                        oleObject.Verb((XlOLEVerb)9);
                        firstVerb = false;
                    }
                    else
                    {
                        oleObject.Verb((XlOLEVerb)10);
                    }
                }
                else
                {
                    if(firstVerb)
                    {
                        oleObject.Verb((XlOLEVerb)7);
                        firstVerb = false;
                    }
                    else
                    {
                        oleObject.Verb((XlOLEVerb)8);
                    }
                }
                return true;
            }
            catch(Exception exception)
            {
                // Every failure is rethrown as InvalidOperationException naming the object, so the
                // method either returns true or throws.
                throw new InvalidOperationException("Refreshing object '" + oleObject.Name + "' failed.", exception);
            }
        }

        /// <summary>
        /// Returns true if setting were saved. False otherwise.
        /// </summary>
        private static bool? ShowSettingsHelper()
        {
            // Starts as false, so a dispatcher call that ends without setting it still counts as
            // not saved. Invoke on the same thread sets it before the return.
            bool? result = false;
            Dispatcher.CurrentDispatcher.Invoke(
                () => result = Container.Resolve<ISettingsController>()
                                         .ShowSettings());
            return result;
        }

        /// <summary>
        /// A login type confirmed earlier lets this return without contacting the server. The
        /// Quanovel type needs both a stored user name and password; the third-party type needs a
        /// cached valid token. Anything else falls through to verification and, failing that, to
        /// the settings dialog.
        /// </summary>
        private bool EnsureCredentials()
        {
            // The settings load is awaited synchronously through Result, on the thread Excel
            // called on.
            var cfg = m_settingsRepository.Load<IConnectorConfiguration>().Result;
            switch(m_loginType)
            {
                case LoginType.Quanovel:
                    // Confirmed earlier to be Quanovel. Check if we have username and password to use
                    if(!string.IsNullOrEmpty(cfg.UserName) && !string.IsNullOrEmpty(cfg.Password))
                    {
                        return true;
                    }
                    break;
                case LoginType.ThirdParty:
                    // Confirmed earlier to be a third party account. Check if we have viable tokens to use
                    if(m_tokenProviderStatus?.HasCachedValidToken() == true)
                    {
                        return true;
                    }
                    break;
                default:
                    // Unknown account. Fall through to account verification.
                    break;
            }

            // We do not have confirmation of login type and/or are missing vital information. Run typical account verification
            if(!string.IsNullOrEmpty(cfg.UserName))
            {
                // Verification runs on a thread-pool task while the progress tracker is shown with
                // the same cancellation source. The token also goes to the account check.
                var controller = Container.Resolve<IProgressTrackerController>();
                var ctsVerify = new CancellationTokenSource();
                var task = Task.Run(async () =>
                {
                    // Only an Unknown type is verified with the server. The result decides the
                    // type once, and for a third-party account it also creates the token status
                    // object that later calls use.
                    if(m_loginType == LoginType.Unknown)
                    {
                        AccountLoginStatus? accountStatus = await Container.Resolve<AccountVerifier>().VerifyAccountInformation(ctsVerify.Token).ConfigureAwait(false);
                        m_loginType = (AccountInformationHandler.IsThirdParty(accountStatus) ? LoginType.ThirdParty : LoginType.Quanovel);

                        if(m_loginType == LoginType.ThirdParty)
                        {
                            m_tokenProviderStatus = Container.Resolve<Func<ITokenProviderStatus>>().Invoke();
                        }
                    }

                    switch(m_loginType)
                    {
                        case LoginType.Quanovel:
                            // The first-party type still needs a stored password. With an empty
                            // password this returns false, and the user is sent to the settings
                            // dialog.
                            return !string.IsNullOrEmpty(cfg.Password);
                        case LoginType.ThirdParty:
                            // A true first flag from the early token renewal (no usable token is
                            // left) makes this branch return false.
                            bool failedTokenAcquisition = (await m_tokenProviderStatus.EarlyRenewalOfTokenIfNeeded().ConfigureAwait(false)).Item1;
                            return !failedTokenAcquisition;
                        default:
                            return false;
                    }
                });

                controller.ShowProgressTracker(task, ctsVerify, "Obtaining account status...");

                // Only a task that finished and returned true counts. A cancelled, faulted or
                // unfinished task falls through to the settings dialog, and its exception is not
                // rethrown here.
                if(task.Status == TaskStatus.RanToCompletion
                    && task.Result)
                {
                    return true;
                }
                // Else, fall through.
            }

            // Reached with no user name, with failed verification, or with missing secrets. The
            // user signs in through the settings dialog, and only a true result, meaning the
            // settings were saved, passes.
            m_logger.LogDebug("EnsureCredentials: User must log in.");
            bool? result = ShowSettingsHelper();
            m_logger.LogDebug($"EnsureCredentials: Dialog result {result}.");
            return result == true;
        }

        private bool EnsurePrerequisite()
        {
            // The steps run in a fixed order, and only two of them stop the command: failed
            // credentials and a version mismatch. Everything after the version check happens only
            // when that check passes.
            if(!EnsureCredentials())
            {
                return false;
            }
            // The account's roles are read as at start once the user is signed in, when the sign-in
            // at start could not read them (no user yet, or the server out of reach).
            if(!Container.Resolve<IAccountRoleSource>().IsReady)
            {
                try
                {
                    // Waited synchronously. A failure is only logged, so the command continues
                    // without the roles.
                    Container.Resolve<AccountVerifier>().VerifyAsync().Wait();
                }
                catch (Exception e)
                {
                    m_logger.LogError(e, "Failed to read the account's roles.");
                }
            }
            Version clientVersion = Assembly.GetExecutingAssembly()?.GetName().Version ?? new Version(0, 0, 0, 0);
            if(!clientVersion.Equals(m_productInformation.InstalledVersion))
            {
                m_errorSink.ReportUserError("Outdated Excel add-in runtime detected. Please restart Excel to apply the latest version of the add-in.");
                return false;
            }
            SetAllowDownloads();
            if(m_backgroundTaskService == null)
            {
                // Created and started on the first successful check, then kept for later checks.
                m_backgroundTaskService = Container.Resolve<BackgroundTaskService>();
                m_backgroundTaskService.Run();
            }
            // Each reset manager notification is sent once, guarded by the manager's own flags,
            // and only when a reset manager was injected.
            if(m_resetManager != null)
            {
                if(!m_resetManager.IsInitializationCompleted)
                {
                    m_resetManager.NotifyInitializationCompleted();
                }
                if(!m_resetManager.IsImportantInitializationCompleted)
                {
                    m_resetManager.NotifyImportantInitializationCompleted();
                }
            }
            return true;
        }

        /// <summary>
        /// Is the Excel not in editing mode.
        /// </summary>
        /// <returns>True if not in editing mode</returns>
        private bool IsExcelMaybeNotInEditingMode()
        {
            try
            {
                // When Excel is not Ready, this counts as editing and the command is refused.
                if(!ApplicationObject.Ready)
                {
                    return false;
                }
                // Looks up a control by type and id on the classic menu bar and uses its enabled
                // state. If the control is not found, or the lookup throws, the answer is "not
                // editing" and the command goes ahead.
                CommandBarControl cbc = ApplicationObject.CommandBars["Worksheet Menu Bar"].FindControl(1, 18, Type.Missing, Type.Missing, true);
                if(cbc != null)
                {
                    return cbc.Enabled;
                }
                return true;
            }
            catch(Exception ex)
            {
                m_logger.LogWarning(ex, "Unable to determine if Excel is in editing mode.");
                return true;
            }
        }

        private void SetAllowDownloads()
        {
            // AllowDownloads.IsAllowed is static, so once set here it stays true for all code that
            // reads it. The flag limits the assignment to the first call on this instance.
            if(!m_allowDownloadsSet)
            {
                // When we are authenticated, tell AllowDownloads class that downloads are allowed
                AllowDownloads.IsAllowed = true;
                m_allowDownloadsSet = true;
            }
        }

        #endregion

        #endregion
    }
}
