/*
 * Connects Excel's COM add-in, ribbon, classic menu and toolbar, and automation calls to the
 * add-in's dialogs and refresh logic. Most entry points open an error-notification scope with
 * EnableErrors and build an ExcelWindowFacade when they need a window. They then call a helper
 * that must pass EnsurePrerequisite before it resolves a controller from the Unity container and
 * runs it through the current dispatcher. EnsurePrerequisite checks credentials and the installed
 * version, then starts shared services once. The static Container property creates the WPF App and
 * runs the bootstrapper on first use. The static application source, RTD event and bootstrapper
 * are shared by every instance. Failures are caught at the entry points and sent to the error
 * sink, with user errors kept apart from other errors.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Belnetor.Excel.Core;
using Belnetor.Excel.Core.Extensibility;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.InHouse;
using Belnetor.Excel.Core.Utilities;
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
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using Prism.Mvvm;
using Belnetor.Excel.EmbeddedDataStore;
using Belnetor.Excel.Modules.Document;
using Belnetor.Excel.Modules.Overview;
using Belnetor.Excel.Modules.ReportBrowser;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using ZallaRen.WpfClient.Modules.AccountSettings;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Core;
using Unity;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace Belnetor.Excel
{
    using Excel = Microsoft.Office.Interop.Excel;

    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    [SuppressMessage("ReSharper", "LocalizableElement")]
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    [ComVisible(true)]
    public sealed partial class AddIn : IDTExtensibility2, IRibbonExtensibility, IBelnetorExcelAddInCommand
    {
        /// <summary>
        /// Set by SetAllowDownloads so that the static download permission is written only once per
        /// instance, on the first prerequisite check that gets past the credential and version
        /// tests.
        /// </summary>
        private bool m_allowDownloadsSet;

        /// <summary>
        /// Static, so subscribers need no reference to an add-in instance. OnRtdRequestUpdate
        /// raises it with the update flag only after prerequisites pass, and the null-conditional
        /// call makes an empty subscriber list a no-op.
        /// </summary>
        internal static event EventHandler<RtdUpdateEventArgs> RtdUpdateRequest;

        /// <summary>
        /// Shared Excel application object read by the command bar builders, the editing-mode
        /// probe, selection reads and the workbook-wide refresh.
        /// </summary>
        private static Excel.Application ApplicationObject;
        /// <summary>
        /// Null until the Container property first runs the bootstrapper. Helpers that read
        /// BootstrapperInstance.Container directly need Container to have been read at least once
        /// before.
        /// </summary>
        private static ExcelBootstrapper BootstrapperInstance;
        /// <summary>
        /// Created at most once, before the first bootstrapper, and kept for the life of the
        /// process through this static field.
        /// </summary>
        private static App AppInstance;
        /// <summary>
        /// These three phrases finish the text "Please exit cell editing before ..." shown by
        /// IsExcelIsInEditingMode. For example, the edit-template phrase gives "Please exit cell
        /// editing before editing a inhouse template".
        /// </summary>
        private const string CellEditingErrorTextDataSet = @"adding a Quanovel dataset";
        private const string CellEditingErrorTextCreateTemplate = @"creating a inhouse template";
        private const string CellEditingErrorTextEditTemplate = @"editing a inhouse template";
        /// <summary>
        /// Controls of the classic worksheet menu built by CreateNoneRibbonMenu. The popup is kept
        /// in m_menuBarItem and each button in its own field, so the COM wrappers stay referenced
        /// after the builder returns.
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
        private CommandBarButton m_toolbarImportNew;
        /// <summary>
        /// Classic toolbar and its buttons, created by CreateToolBar in the order in which they
        /// appear on the bar.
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

        /// <summary>
        /// Services filled in by the injection method Initialize. They stay null until Unity builds
        /// up this instance, which is why ShowMessageBox checks m_initialized before it uses
        /// m_messageBoxFacade.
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
        private ITokenProviderStatus m_tokenProviderStatus;
        /// <summary>
        /// Starts as Unknown and is set by the first credential verification in EnsureCredentials.
        /// Later calls use it to take the fast path without verifying the account again.
        /// </summary>
        private LoginType m_loginType = LoginType.Unknown;
        private IForeground m_foreground;
        /// <summary>
        /// True once the injection method has run. The private Initialize and ShowMessageBox read
        /// it to tell whether the injected services are present.
        /// </summary>
        private bool m_initialized;
        /// <summary>
        /// Read by SelfTest and ClientVersion. While it is false, SelfTest returns false and
        /// ClientVersion returns null.
        /// </summary>
        private bool m_addInLoadedOk;
        /// <summary>
        /// Created and started on the first EnsurePrerequisite call that passes credentials and
        /// version. The null check there keeps it to a single start per instance.
        /// </summary>
        private BackgroundTaskService m_backgroundTaskService;

        static AddIn()
        {
            // A static constructor runs once before the type is first used. ApplicationSource is
            // therefore ready for the static Container property and for every ExcelWindowFacade
            // built from it.
            ApplicationSource = new ExcelApplicationSource();
        }

        /// <summary>
        /// Api for Excel add-in
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="entityDataStore"></param>
        /// <param name="cultureChanger"></param>
        /// <param name="settingsRepository"></param>
        /// <param name="errorSink"></param>
        /// <param name="automationAddInRegister"></param>
        /// <param name="feedbackController"></param>
        /// <param name="browser"></param>
        /// <param name="helpUriProvider"></param>
        /// <param name="messageBoxFacade"></param>
        /// <param name="usageCounter"></param>
        /// <param name="udfRefresher"></param>
        /// <param name="resetManager"></param>
        /// <param name="productInformation"></param>
        /// <param name="foreground"></param>
        [SuppressMessage("Microsoft.Interoperability", "CA1408:DoNotUseAutoDualMapForStringArgumentsInComScenarios", MessageId = "System.AppDomain.GetData(System.String)")]
        [InjectionMethod]
        public void Initialize(ILogger logger, IEntityDataStore entityDataStore, ICultureChanger cultureChanger, ISettingsRepository settingsRepository, IErrorSink errorSink, IAutomationAddInRegister automationAddInRegister, IFeedbackController feedbackController, IDefaultBrowser browser, IHelpUriProvider helpUriProvider, IMessageBoxFacade messageBoxFacade, IUsageCounter usageCounter, IUdfRefresher udfRefresher, IResetManager resetManager, IWindowsInstallerProductInformation productInformation, IForeground foreground)
        {
            // Unity calls this [InjectionMethod] when it builds up or resolves the add-in, passing
            // the resolved services. The arguments are stored without checks, so a null service
            // only shows up when the feature that uses it runs.
            this.m_logger = logger;
            this.m_errorSink = errorSink;
            this.m_cultureChanger = cultureChanger;
            // Setting the flag here makes a later call to the private Initialize skip BuildUp, so
            // injection does not run a second time.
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
            m_foreground = foreground;
            m_productInformation = productInformation;
        }

        private void Initialize()
        {
            // BuildUp makes Unity call the injection method above on this existing instance.
            // Reading Container inside the branch may also create the WPF App and run the
            // bootstrapper for the first time.
            if (!m_initialized)
            {
                //We depend on a number of services in the wpf client, so we need to have them (and their constructor parameters) injected.
                Container.BuildUp(this);
            }
        }

        /// <summary>
        /// Click handler with the CommandBarButton event signature. It opens the document import
        /// dialog with no ribbon control, so the facade is built from the application source alone.
        /// User errors and other exceptions are both caught here and reported through the sink.
        /// </summary>
        private void MenuImportNewClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool canceldefault)
        {
            try
            {
                this.ShowOpenDocumentDialog(null);
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing Select Series dialog.");
            }
        }

        /// <summary>
        /// Falls back to a plain WPF MessageBox while injection has not run, because
        /// m_messageBoxFacade is null until then.
        /// </summary>
        private void ShowMessageBox(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            if (!m_initialized)
            {
                MessageBox.Show(text, caption, button, icon);
            }
            else
            {
                m_messageBoxFacade.ShowDialog(text, caption, button, icon);
            }
        }

        #region IDTExtensibility2 Members
        /// <summary>
        /// These three host notifications are accepted and need no work.
        /// </summary>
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

        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1408:DoNotUseAutoDualMapForStringArgumentsInComScenarios", MessageId = "System.AppDomain.GetData(System.String)")]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void RefreshQuanovelData()
        {
            // Automation entry that refreshes every data set of the active workbook through
            // m_foreground.Invoke. The facade is disposed when the using statement ends, after
            // Invoke returns.
            using(var window = new ExcelWindowFacade(ApplicationSource))
                m_foreground.Invoke(() => RefreshAllDataSetsHelper(onlyNewObjects: false, window: window));
        }

        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1408:DoNotUseAutoDualMapForStringArgumentsInComScenarios", MessageId = "System.AppDomain.GetData(System.String)")]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void UploadQuanovelInHouseData([Optional] object range)
        {
            // A missing optional argument, or anything that is not an Excel Range, becomes null.
            // That is the same value the upload-all menu and ribbon handlers pass.
            var selectedRange = range as Excel.Range;
            LoadInHouseDataHelper(selectedRange);
        }

        /// <summary>
        /// This method is used to find out if the addin is loaded ok.
        /// </summary>
        /// <returns>True if the addin is loaded correctly.</returns>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1408:DoNotUseAutoDualMapForStringArgumentsInComScenarios", MessageId = "System.AppDomain.GetData(System.String)")]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public bool SelfTest()
        {
            //We'll return false if the addin was loaded incorrectly.
            //If yes everything is done in the initialize() method, no further loading is needed.
            return m_addInLoadedOk;
        }

        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1408:DoNotUseAutoDualMapForStringArgumentsInComScenarios", MessageId = "System.AppDomain.GetData(System.String)")]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public bool CreateDataSet(string xmlValue, Excel.OLEObject oleObject)
        {
            // Reading oleObject.Object happens inside the culture-change scope. When the embedded
            // object is not an IEmbeddedDataStore the method returns false without writing
            // anything; otherwise it assigns xmlValue to Data and returns true.
            IEmbeddedDataStore obj;
            using (m_cultureChanger.ChangeCulture())
            {
                obj = oleObject.Object as IEmbeddedDataStore;
            }

            if (obj is null)
            {
                return false;
            }

            obj.Data = xmlValue;
            return true;
        }


        [ComVisible(true)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public string ClientVersion
        {
            get
            {
                if (m_addInLoadedOk)
                {
                    var appInfo = Container.Resolve<IApplicationInformation>();
                    return string.Format(CultureInfo.InvariantCulture, "Application name: {0}, version number: {1}", appInfo.ClientApplicationName, appInfo.ClientApplicationVersion);
                }
                return null;
            }
        }

        string IRibbonExtensibility.GetCustomUI(string ribbonId)
        {
            // The same ribbon XML resource is returned for every ribbon id Excel asks for. Its
            // button ids must match the literals checked in the ribbon callbacks, such as
            // MBNewDataSetButton, or those callbacks do nothing.
            return Resources.XLRibbon;
        }

        /// <summary>
        /// UI request
        /// </summary>
        private void OnRtdRequestUpdate(bool update)
        {
            // Prerequisites, which may include a login dialog, must pass before subscribers are
            // told to update. Otherwise the request is dropped without a message.
            if (EnsurePrerequisite())
            {
                RtdUpdateRequest?.Invoke(this, new RtdUpdateEventArgs(update));
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "0")]
        internal static IUnityContainer Container
        {
            get
            {
                // Lazy setup on first read: the App is created first, then the bootstrapper is
                // run. BootstrapperInstance is assigned only after Run returns, so an exception
                // from Run leaves it null and the next read tries again, with a new bootstrapper
                // but the same App.
                if (BootstrapperInstance is null)
                {
                    // App required for presentation style consistency (see https://github.com/dotnet/wpf/issues/10230)
                    if (AppInstance == null)
                        AppInstance = new App();

                    var bootstrapper = new ExcelBootstrapper(AddIn.ApplicationSource);

                    // Dispatcher.CurrentDispatcher belongs to the calling thread, and Invoke from
                    // the owning thread runs the delegate synchronously. Run has therefore
                    // finished before the container is published.
                    Dispatcher.CurrentDispatcher.Invoke(() => bootstrapper.Run());

                    BootstrapperInstance = bootstrapper;
                }

                return BootstrapperInstance.Container;
            }
        }

        /// <summary>
        /// COM command from an embedded object: the client site is wrapped in a facade and the
        /// named object is refreshed. A RuntimeBinderException from the dynamic clientSite calls is
        /// reported to the sink; other exception types are not caught here.
        /// </summary>
        void IBelnetorExcelAddInCommand.Refresh(string objectName, dynamic clientSite)
        {
            try
            {
                using (IExcelWindowFacade window = new ExcelWindowFacade(AddIn.ApplicationSource, clientSite))
                    UpdateSelectionHelper(objectName, window);
            }
            // HRESULT = 0x800A801C
            catch (RuntimeBinderException exception)
            {
                m_errorSink.ReportError(exception, "Error requesting the active worksheet.");
            }
        }

        /// <summary>
        /// Same facade handling as Refresh, but it opens the edit dialog that matches the named
        /// object's data store type, through ShowSeriesEditHelper.
        /// </summary>
        void IBelnetorExcelAddInCommand.Edit(string objectName, dynamic clientSite)
        {
            try
            {
                using (IExcelWindowFacade window = new ExcelWindowFacade(AddIn.ApplicationSource, clientSite))
                    ShowSeriesEditHelper(objectName, window);
            }
            // HRESULT = 0x800A801C
            catch (RuntimeBinderException exception)
            {
                m_errorSink.ReportError(exception, "Error requesting the active worksheet.");
            }
        }

        void IBelnetorExcelAddInCommand.SelectRange(string objectName, dynamic clientSite)
        {
            SelectObjectRange(objectName);
            // Selecting the range needs only the object name, and no facade takes the client site
            // in this path. A non-null COM reference is therefore released right away with
            // Marshal.ReleaseComObject.
            if (clientSite != null)
            {
                Marshal.ReleaseComObject(clientSite);
            }
        }

        void IBelnetorExcelAddInCommand.RefreshAsync(dynamic clientSite)
        {
            try
            {
                // The facade is created outside the queued delegate, so a RuntimeBinderException
                // raised while wrapping the client site is caught below. The delegate's using
                // statement disposes the facade once the refresh ends.
                IExcelWindowFacade window = new ExcelWindowFacade(AddIn.ApplicationSource, clientSite);
                // BeginInvoke returns at once and queues the refresh of new objects behind
                // higher-priority dispatcher work. Exceptions raised later by the refresh are not
                // seen by the catch below.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { using (window) RefreshAllDataSetsHelper(onlyNewObjects: true, window: window); }), DispatcherPriority.Background);
            }
            // HRESULT = 0x800A801C
            catch (RuntimeBinderException exception)
            {
                m_errorSink.ReportError(exception, "Error requesting the active worksheet.");
            }
        }

        #region Menu Creation

        /// <summary>
        /// Builds the classic toolbar. A bar with the same name is deleted first so repeated calls
        /// do not stack copies, then a new bar is added at the top and filled with buttons in
        /// display order. Any failure is logged at error level and rethrown.
        /// </summary>
        private void CreateToolBar()
        {
            try
            {
                //delete previous menu
                for (var i = 1; i <= ApplicationObject.CommandBars.Count; i++)
                {
                    // CommandBars is indexed from 1, so the loop runs from 1 to Count. After the
                    // first name match the bar is deleted by name and the loop stops, so at most
                    // one bar is removed per call.
                    if (ApplicationObject.CommandBars[i].Name == "Quanovel")
                    {
                        ApplicationObject.CommandBars["Quanovel"].Delete();
                        break;
                    }
                }

                // Passing true as the last argument creates a temporary bar, which Office discards
                // when Excel closes.
                m_mainToolBar = ApplicationObject.CommandBars.Add("Quanovel", MsoBarPosition.msoBarTop, MsoBarType.msoBarTypeNormal, true);
                m_mainToolBar.Visible = true;

                // Add button overview
                CommandBarControl theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                // Each control is added with the temporary flag and cast from CommandBarControl to
                // CommandBarButton, so that FaceId, which picks a built-in Office icon, can be
                // set.
                m_toolbarOverviewNew = (CommandBarButton) theDialog;
                m_toolbarOverviewNew.FaceId = 433; //Link
                m_toolbarOverviewNew.TooltipText = @"Add a new overview data set";
                m_toolbarOverviewNew.Caption = @"Overview";

                // Add button time series
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarDataSetNew = (CommandBarButton) theDialog;
                m_toolbarDataSetNew.FaceId = 435; //OrganizationChart
                m_toolbarDataSetNew.TooltipText = @"Add a new time series data set";
                m_toolbarDataSetNew.Caption = @"All series";

                // Add button import
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarImportNew = (CommandBarButton) theDialog;
                m_toolbarImportNew.FaceId = 23; //As in open
                m_toolbarImportNew.TooltipText = @"Add a data set from Quanovel document";
                m_toolbarImportNew.Caption = @"Import";

                // Add button report
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarReportNew = (CommandBarButton) theDialog;
                // BeginGroup draws a separator before a button. The bar ends up with six groups:
                // overview, series and import; report; edit and refresh; the four template
                // buttons; settings and message; help and about.
                m_toolbarReportNew.BeginGroup = true;
                m_toolbarReportNew.FaceId = 488; //Chart
                m_toolbarReportNew.TooltipText = @"Add a new report data set";
                m_toolbarReportNew.Caption = @"Report";

                // Add button Edit selected Item
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarDataSetEdit = (CommandBarButton) theDialog;
                m_toolbarDataSetEdit.BeginGroup = true;
                m_toolbarDataSetEdit.FaceId = 162; //Edit
                m_toolbarDataSetEdit.TooltipText = @"Edit the selected data set";
                m_toolbarDataSetEdit.Caption = @"Edit selected data set";

                // Add button refresh all
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarDataSetRefreshAll = (CommandBarButton) theDialog;
                m_toolbarDataSetRefreshAll.FaceId = 1020; //Recurrence
                m_toolbarDataSetRefreshAll.TooltipText = @"Update all data sets and charts in the workbook";
                m_toolbarDataSetRefreshAll.Caption = @"Refresh";

                // Add button upload all templates
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                // Here BeginGroup is set on the control before the cast, which has the same effect
                // as setting it on the button.
                theDialog.BeginGroup = true;
                m_toolbarInHouseUpload = (CommandBarButton) theDialog;
                m_toolbarInHouseUpload.FaceId = 582; //MailFlowHops 
                m_toolbarInHouseUpload.TooltipText = @"Upload all templates";
                m_toolbarInHouseUpload.Caption = @"Upload all templates";

                // Add button upload selected templates
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarInHouseSelectedUpload = (CommandBarButton) theDialog;
                m_toolbarInHouseSelectedUpload.FaceId = 581; //MailFlowHopAddSpamAnalyzer
                m_toolbarInHouseSelectedUpload.TooltipText = @"Upload the selected in-house templates";
                m_toolbarInHouseSelectedUpload.Caption = @"Upload selected templates";

                // Add button create template
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarInHouseCreateTemplate = (CommandBarButton) theDialog;
                m_toolbarInHouseCreateTemplate.FaceId = 530; //ApplicationInternetEnable
                m_toolbarInHouseCreateTemplate.TooltipText = @"Create in-house template";
                m_toolbarInHouseCreateTemplate.Caption = @"Create template";

                // Add button modify template
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarInHouseModifyTemplate = (CommandBarButton) theDialog;
                m_toolbarInHouseModifyTemplate.FaceId = 162; //Edit
                m_toolbarInHouseModifyTemplate.TooltipText = @"Edit the selected in-house template";
                m_toolbarInHouseModifyTemplate.Caption = @"Edit template";

                // Add Settings Item
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theDialog.BeginGroup = true;
                m_toolbarItemSettings = (CommandBarButton) theDialog;
                m_toolbarItemSettings.FaceId = 222; //OutlineDemote
                m_toolbarItemSettings.TooltipText = @"Open the settings dialog";
                m_toolbarItemSettings.Caption = @"Settings";

                // Add the feedback item
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarFeedback = (CommandBarButton) theDialog;
                m_toolbarFeedback.FaceId = 688; //Send
                m_toolbarFeedback.TooltipText = @"Send a message to support";
                m_toolbarFeedback.Caption = @"Message";

                // Add Help Item
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theDialog.BeginGroup = true;
                m_toolbarHelp = (CommandBarButton) theDialog;
                m_toolbarHelp.FaceId = 983; //Help
                m_toolbarHelp.TooltipText = @"Shows the online help in the default browser";
                m_toolbarHelp.Caption = @"Help";

                // Add About Item
                theDialog = m_mainToolBar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                m_toolbarAbout = (CommandBarButton) theDialog;
                m_toolbarAbout.FaceId = 487; //About
                m_toolbarAbout.TooltipText = @"Show the About dialog";
                m_toolbarAbout.Caption = @"About";
            }
            catch (Exception ex)
            {
                // The error is logged only when error logging is enabled, but it is always
                // rethrown, so the caller decides what a failed toolbar build means.
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(ex, @"Could not create Quanovel toolbar (None Ribbon)");
                }
                throw;
            }
        }

        /// <summary>
        /// Create a menu in the worksheet CommandBar
        /// </summary>
        private void CreateNoneRibbonMenu()
        {
            // Builds the classic worksheet menu. It finds the built-in worksheet menu bar and
            // removes trailing popups left with the add-in's caption. It then inserts a new popup
            // at the freed position and fills it with buttons. As in CreateToolBar, failures are
            // logged and rethrown.
            try
            {
                //Get the worksheet menu bar
                m_mainMenuBar = ApplicationObject.CommandBars[@"Worksheet Menu Bar"];
                // A missing bar is turned into an ArgumentException, so the catch below logs a
                // clear message before rethrowing.
                if (m_mainMenuBar == null)
                {
                    throw new ArgumentException(@"Could not find Worksheet Menu Bar in CommandBars collection");
                }

                var barIndex = m_mainMenuBar.Controls.Count;

                // Trailing controls captioned "Quanovel" are deleted one by one, and the scan
                // stops at the first control with another caption. barIndex then holds the
                // position where the new popup is inserted.
                for (; barIndex > 0; barIndex--)
                {
                    this.m_menuBarItem = m_mainMenuBar.Controls[barIndex - 1];
                    if (this.m_menuBarItem.Caption != @"Quanovel")
                    {
                        break;
                    }

                    this.m_menuBarItem.Delete(false);
                }

                // barIndex is passed as the Before position, so the new popup takes the place
                // where the scan stopped. The trailing true makes it temporary, so Office removes
                // it when Excel closes.
                this.m_menuBarItem = this.m_mainMenuBar.Controls.Add(MsoControlType.msoControlPopup, Missing.Value, Missing.Value, barIndex, true);
                this.m_menuBarItem.Caption = @"Quanovel";

                // Add 'add time series'
                var theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                // Items are added to the popup's own Controls, so the cast to CommandBarPopup is
                // needed. The & in a caption marks the access key: "Add &time series..." is opened
                // with T.
                theMenuItem.Caption = @"Add &time series...";
                theMenuItem.Visible = true;
                this.m_menuDataSetNew = (CommandBarButton) theMenuItem;
                this.m_menuDataSetNew.FaceId = 435; //OrganizationChart

                // Add 'add overview'
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.Caption = @"Add &overview...";
                theMenuItem.Visible = true;
                m_menuOverviewNew = (CommandBarButton) theMenuItem;
                m_menuOverviewNew.FaceId = 433; //Link

                // Add 'add report'
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                // BeginGroup places the separators. The menu ends up with six groups: series and
                // overview; reports; edit and refresh; the four template items; settings; and
                // help, message and about.
                theMenuItem.BeginGroup = true;
                theMenuItem.Caption = @"Add &reports...";
                theMenuItem.Visible = true;
                this.m_menuReportNew = (CommandBarButton) theMenuItem;
                this.m_menuReportNew.FaceId = 488; //Chart

                // Add 'edit data set'
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.BeginGroup = true;
                theMenuItem.Caption = @"&Edit selected data set...";
                theMenuItem.Visible = true;
                this.m_menuDataSetEdit = (CommandBarButton) theMenuItem;
                this.m_menuDataSetEdit.FaceId = 162; //Edit

                // Add 'refresh data set'
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.Caption = @"Refresh &all";
                theMenuItem.Visible = true;
                this.m_menuDataSetRefreshAll = (CommandBarButton) theMenuItem;
                this.m_menuDataSetRefreshAll.FaceId = 1020; //Recurrence

                // Add 'upload all'
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.BeginGroup = true;
                theMenuItem.Caption = @"&Upload all templates...";
                theMenuItem.Visible = true;
                this.m_menuInHouseUpload = (CommandBarButton) theMenuItem;
                this.m_menuInHouseUpload.FaceId = 582; //MailFlowHops

                // Add 'upload selected'
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.Caption = @"Upload selected &templates...";
                theMenuItem.Visible = true;
                this.m_menuInHouseSelectedUpload = (CommandBarButton) theMenuItem;
                this.m_menuInHouseSelectedUpload.FaceId = 581; //MailFlowHopAddSpamAnalyzer

                // Add 'create template'
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.Caption = @"&Create template...";
                theMenuItem.Visible = true;
                this.m_menuInHouseCreateTemplate = (CommandBarButton) theMenuItem;
                this.m_menuInHouseCreateTemplate.FaceId = 530; //ApplicationInternetEnable

                // Add 'modify template'
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.Caption = @"E&dit template...";
                theMenuItem.Visible = true;
                this.m_menuInHouseModifyTemplate = (CommandBarButton) theMenuItem;
                this.m_menuInHouseModifyTemplate.FaceId = 162; //Edit

                // Add 'settings'
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.BeginGroup = true;
                theMenuItem.Caption = @"&Settings...";
                theMenuItem.Visible = true;
                this.m_menuItemSettings = (CommandBarButton) theMenuItem;
                this.m_menuItemSettings.FaceId = 222; //OutlineDemote

                //Add 'help' menu
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.BeginGroup = true;
                theMenuItem.Caption = @"&Help";
                theMenuItem.Visible = true;
                this.m_menuHelp = (CommandBarButton) theMenuItem;
                this.m_menuHelp.FaceId = 983; //Help

                // Add 'feedback' menu
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.Caption = @"Send a &message to support...";
                theMenuItem.Visible = true;
                this.m_menuFeedback = (CommandBarButton) theMenuItem;
                this.m_menuFeedback.FaceId = 688; //Send

                // Add 'about' menu
                theMenuItem = ((CommandBarPopup) this.m_menuBarItem).Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
                theMenuItem.Caption = @"&About";
                theMenuItem.Visible = true;
                this.m_menuAbout = (CommandBarButton) theMenuItem;
                this.m_menuAbout.FaceId = 487; //About
            }
            catch (Exception ex)
            {
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(ex, @"Could not create Quanovel menu (None Ribbon)");
                }
                throw;
            }
        }

        #region HandlingClicks

        /// <summary>
        /// Raises the RTD update request. No window facade is needed because only the static event
        /// is involved, and OnRtdRequestUpdate still checks prerequisites first.
        /// </summary>
        private void MenuReportUpdateClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                this.OnRtdRequestUpdate(true);
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error requesting RTD data.");
            }
        }

        /// <summary>
        /// Report dialog from the classic UI. No ribbon control exists here, so the facade is built
        /// from the application source only and is disposed after the dialog closes.
        /// </summary>
        private void MenuReportsClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using (var window = new ExcelWindowFacade(ApplicationSource))
                    ShowReportHelper(window);
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the report.");
            }
        }
        /// <summary>
        /// A null range selects the upload of all templates, which is the same call the ribbon
        /// LoadInHouseData callback makes.
        /// </summary>
        private void MenuInHouseUploadClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                LoadInHouseDataHelper(null);
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error uploading in house data.");
            }
        }

        /// <summary>
        /// Uploads only the templates in the current selection. The helper reports a user error
        /// itself when the selection is not a range.
        /// </summary>
        private void MenuInHouseSelectedUploadClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                LoadSelectedInHouseDataHelper();
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error uploading in house data.");
            }
        }

        /// <summary>
        /// Both template handlers go through helpers that refuse to run during cell editing and
        /// then show the template controller dialog.
        /// </summary>
        private void MenuInHouseCreateTemplateClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                CreateInHouseTemplateHelper();
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error creating in house template.");
            }
        }

        private void MenuInHouseModifyTemplateClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                ModifyInHouseTemplateHelper();
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error modifing the house template.");
            }
        }

        /// <summary>
        /// EnableErrors returns a scope that is disposed after the dialog closes. The bool? result
        /// of the settings dialog is discarded here.
        /// </summary>
        private void MenuItemSettingsClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using (EnableErrors())
                    ShowSettingsHelper();
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the settings dialog.");
            }
        }

        /// <summary>
        /// Opens the online help in the default browser after prerequisites pass. The add-in shows
        /// no dialog of its own for this.
        /// </summary>
        private void MenuHelpClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using (EnableErrors())
                    ShowHelpHelper();
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the online help.");
            }
        }

        /// <summary>
        /// The feedback helper does not call EnsurePrerequisite, so this works without credentials
        /// or a version check.
        /// </summary>
        private void MenuFeedbackClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using (EnableErrors())
                    SendFeedbackHelper();
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the feedback dialog.");
            }
        }

        /// <summary>
        /// The about box controller is resolved on each click, and only after prerequisites pass.
        /// </summary>
        private void MenuAboutClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using(EnableErrors())
                    ShowAboutHelper();
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the about dialog.");
            }
        }

        /// <summary>
        /// The facade is created inside the EnableErrors scope. Nested using statements unwind in
        /// reverse order, so the facade is disposed before error notification ends.
        /// </summary>
        private void MenuOverviewClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using (EnableErrors())
                {
                    using(var window = new ExcelWindowFacade(ApplicationSource))
                        ShowOverviewHelper(window);
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the overview dialog.");
            }
        }

        /// <summary>
        /// Opens the series selection dialog with no existing OLE object, so it creates a new data
        /// set instead of editing one.
        /// </summary>
        private void MenuDataSetNewClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using (EnableErrors())
                {
                    using(var window = new ExcelWindowFacade(ApplicationSource))
                        ShowDataSetHelper(window);
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing Select Series dialog.");
            }
        }

        /// <summary>
        /// Edits the data set of the first OLE object in the current selection. When nothing
        /// suitable is selected, EditOleObject returns without a message.
        /// </summary>
        private void MenuDataSetEditClick([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using (EnableErrors())
                {
                    using(var window = new ExcelWindowFacade(ApplicationSource))
                        EditSelectedDataSetHelper(window);
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing Select Series dialog.");
            }
        }

        /// <summary>
        /// Passes onlyNewObjects: false, so the selected data sets are refreshed without the
        /// new-objects filter that RefreshSomeDataSets uses.
        /// </summary>
        private void MenuDataSetRefreshSelected([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using (EnableErrors())
                {
                    using(var window = new ExcelWindowFacade(ApplicationSource))
                        RefreshSelectedDataSetHelper(window, onlyNewObjects: false);
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error updating series.");
            }
        }

        /// <summary>
        /// Full workbook refresh with the same flag as the automation refresh method, but called
        /// directly rather than through m_foreground.
        /// </summary>
        private void MenuDataSetRefreshAll([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                using (EnableErrors())
                {
                    using(var window = new ExcelWindowFacade(ApplicationSource))
                        RefreshAllDataSetsHelper(onlyNewObjects: false, window: window);
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error updating series.");
            }
        }

        #endregion
        #endregion

        #region Helpers
        ///<summary>Callback from the Ribbon. This is a Ribbon Only method.</summary>
        ///<param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void RtdUpdate(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    // Ribbon callbacks compare control.Id ordinally and do nothing for any other
                    // id. A button bound to the wrong callback, or an id that differs only in
                    // case, is silently ignored.
                    if (control.Id.Equals(@"BelnetorRefreshButton", StringComparison.Ordinal))
                    {
                        OnRtdRequestUpdate(true);
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error updating RTD.");
            }
        }

        ///<summary>Callback from the Ribbon. This is a Ribbon Only method.</summary>
        ///<param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void ShowReport(IRibbonControl control)
        {
            // This callback does not check the id: any control bound to it opens the report
            // dialog, and that control is passed to the facade.
            try
            {
                using (EnableErrors())
                {
                    using (var window = new ExcelWindowFacade(ApplicationSource, control))
                        ShowReportHelper(window);
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the report.");
            }
        }
        ///<summary>Callback from the Ribbon. This is a Ribbon Only method.</summary>
        ///<param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void ShowSettings(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    // Opens the settings dialog only for the server button. Its bool? result is
                    // discarded here, unlike in EnsureCredentials.
                    if (control.Id.Equals(@"BelnetorServerButton", StringComparison.Ordinal))
                    {
                        ShowSettingsHelper();
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing the settings dialog.");
            }
        }

        ///<summary>Callback from the Ribbon. This is a Ribbon Only method.</summary>
        ///<param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void SendFeedback(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    // Only the feedback button id opens the dialog. The helper skips the
                    // credential check, so feedback is possible before login.
                    if (control.Id.Equals(@"MBFeedbackButton", StringComparison.Ordinal))
                    {
                        SendFeedbackHelper();
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing feedback dialog.");
            }
        }


        /// <summary>
        /// The 'Help' menu point in the Ribbon
        /// </summary>
        /// <param name="control"></param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void ShowHelp(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    // Only the help button id opens the browser, after prerequisites pass.
                    if (control.Id.Equals(@"MBHelpButton", StringComparison.Ordinal))
                    {
                        ShowHelpHelper();
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing help pages in default browser.");
            }
        }

        ///<summary>Callback from the Ribbon. This is a Ribbon Only method.</summary>
        ///<param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void NewDataSet(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    if (control.Id.Equals(@"MBNewDataSetButton", StringComparison.Ordinal))
                    {
                        // The ribbon control is handed to the facade, whereas the classic menu
                        // path passes only the application source.
                        using (var window = new ExcelWindowFacade(ApplicationSource, control))
                            ShowDataSetHelper(window);
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error showing Select Series dialog.");
            }
        }

        /// <summary>
        /// Callback from the Ribbon. This is a Ribbon Only method.
        /// </summary>
        /// <param name="control"></param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void ShowOverview(IRibbonControl control)
        {
            // This callback has no try/catch. Exceptions from the overview path leave through the
            // COM call instead of going to the error sink, and ShowAbout behaves the same way.
            using (EnableErrors())
            {
                if (control.Id.Equals(@"MBShowOverviewButton", StringComparison.Ordinal))
                {
                    using (var window = new ExcelWindowFacade(ApplicationSource, control))
                        ShowOverviewHelper(window);
                }
            }
        }

        ///<summary>Callback from the Ribbon. This is a Ribbon Only method.</summary>
        ///<param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void ShowAbout(IRibbonControl control)
        {
            // Only the about button id opens the about box.
            using (EnableErrors())
            {
                if (control.Id.Equals(@"MBAboutButton", StringComparison.Ordinal))
                {
                    ShowAboutHelper();
                }
            }
        }

        /// <summary>
        /// Call Back from the Ribbon. This is a Ribbon Only Method.
        /// </summary>
        /// <param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void EditSelectedDataSet(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    // Edits the first selected OLE object with a facade built from the triggering
                    // ribbon control.
                    if (control.Id.Equals(@"MBEditSelectedDataSetButton", StringComparison.Ordinal))
                    {
                        using (var window = new ExcelWindowFacade(ApplicationSource, control))
                            EditSelectedDataSetHelper(window);
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error editing the data store.");
            }
        }

        /// <summary>
        /// Callback from the Ribbon. This is a Ribbon Only method.
        /// </summary>
        /// <param name="control"></param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void CreateInHouseTemplate(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    // Opens template creation only for its own button id. The helper adds the
                    // cell-editing and prerequisite checks.
                    if (control.Id.Equals(@"MBInhouseCreateTemplateButton", StringComparison.Ordinal))
                    {
                        CreateInHouseTemplateHelper();
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error creating in-house template.");
            }
        }

        /// <summary>
        /// Callback from the Ribbon. This is a Ribbon Only method.
        /// </summary>
        /// <param name="control"></param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void ModifyInHouseTemplate(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    // Opens template modification only for its own button id, with the same checks
                    // as template creation.
                    if (control.Id.Equals(@"MBInhouseModifyTemplateButton", StringComparison.Ordinal))
                    {
                        ModifyInHouseTemplateHelper();
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error modifing in-house template.");
            }
        }

        /// <summary>
        /// Callback from the Ribbon. This is a Ribbon Only method.
        /// </summary>
        /// <param name="control"></param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void OpenDocument(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    if (control.Id.Equals(@"MBOpenDataSetButton", StringComparison.Ordinal))
                    {
                        // The ribbon control is passed on, so the import facade is built from it
                        // rather than from the application source alone.
                        ShowOpenDocumentDialog(control);
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error when trying to open quanovel document.");
            }
        }

        /// <summary>
        /// Cell editing blocks the import dialog. MenuImportNewClick passes a null control here,
        /// and Import receives a null OLE object, which starts a new import rather than editing
        /// one.
        /// </summary>
        private void ShowOpenDocumentDialog(IRibbonControl ribbonControl)
        {
            if (IsExcelIsInEditingMode(CellEditingErrorTextCreateTemplate))
            {
                return;
            }

            if (EnsurePrerequisite())
            {
                using (IExcelWindowFacade window = new ExcelWindowFacade(ApplicationSource, ribbonControl))
                    DispatchDialogWithPerformanceEnhancements(() => BootstrapperInstance.Container.Resolve<IImportDocumentController>().Import(null, window));
            }
        }

        ///<summary>Callback from the Ribbon. This is a Ribbon Only method.</summary>
        ///<param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void LoadInHouseData(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    if (control.Id.Equals(@"MBInhouseLoadDataButton", StringComparison.Ordinal))
                    {
                        // A null range means all templates, as in the classic upload-all menu
                        // handler.
                        LoadInHouseDataHelper(null);
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error loading in-house data.");
            }
        }

        ///<summary>Callback from the Ribbon. This is a Ribbon Only method.</summary>
        ///<param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void LoadSelectedInHouseData(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    if (control.Id.Equals(@"MBInhouseLoadSelectedDataButton", StringComparison.Ordinal))
                    {
                        // Uploads only the selected templates for this button id.
                        LoadSelectedInHouseDataHelper();
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error loading in-house data.");
            }
        }

        /// <summary>
        /// Callback from the Ribbon. This is a Ribbon Only method.
        /// </summary>
        /// <param name="control"></param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void RefreshSelectedDataSet(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    if (control.Id.Equals(@"MBRefreshSelectedDataSetButton", StringComparison.Ordinal))
                    {
                        // Refreshes the selected data sets without the new-objects filter, using a
                        // facade built from the ribbon control.
                        using (var window = new ExcelWindowFacade(ApplicationSource, control))
                            RefreshSelectedDataSetHelper(window, onlyNewObjects: false);
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error refreshing the data store.");
            }
        }

        /// <summary>
        /// Resolves the modal dialog host on each call, which also triggers the lazy container
        /// setup. It returns the scope from EnableErrorNotification, and every caller disposes that
        /// scope through a using statement.
        /// </summary>
        private IDisposable EnableErrors()
        {
            return Container.Resolve<ExcelModalDialogHost>().EnableErrorNotification();
        }

        /// <summary>
        /// Callback from the Ribbon. This is a Ribbon Only method.
        /// </summary>
        /// <param name="control"></param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void RefreshAllDataSets(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    // Full workbook refresh for the all-data-sets button. Any other id does
                    // nothing.
                    if (control.Id.Equals(@"MBRefreshAllDataSetsButton", StringComparison.Ordinal))
                    {
                        using (var window = new ExcelWindowFacade(ApplicationSource, control))
                            RefreshAllDataSetsHelper(onlyNewObjects: false, window: window);
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error refreshing the data store.");
            }
        }

        ///<summary>Callback from the Ribbon. This is a Ribbon Only method.</summary>
        ///<param name="control">A pointer to IDispatch for the control that initiated the callback.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        public void RefreshSomeDataSets(IRibbonControl control)
        {
            try
            {
                using (EnableErrors())
                {
                    // Refreshes only new objects in the selection, then refreshes UDFs for the
                    // selected range. A selection that is not a range skips the UDF step.
                    if (control.Id.Equals(@"MBRefreshAllDataSetsButtonSelected", StringComparison.Ordinal))
                    {
                        using (var window = new ExcelWindowFacade(ApplicationSource))
                        {
                            RefreshSelectedDataSetHelper(window, onlyNewObjects: true);

                            // The pattern match also guards against a null selection, since null
                            // never matches a type pattern.
                            if (ApplicationObject.Selection is Excel.Range range)
                            {
                                m_udfRefresher.RefreshExplicit(ApplicationObject.ActiveWorkbook, range);
                            }
                        }
                    }
                }
            }
            catch (UserErrorException userEx)
            {
                m_errorSink.ReportUserError(userEx);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error refreshing the data store.");
            }
        }

        private void EditSelectedDataSetHelper(IExcelWindowFacade window)
        {
            using (EnableErrors())
            {
                if (EnsurePrerequisite())
                {
                    var oleObjectFromSelection = GetOleObjectFromSelection();
                    // Only the first OLE object is used. A null list or an empty list gives a null
                    // object, which EditOleObject ignores.
                    var oleObject = oleObjectFromSelection?.FirstOrDefault();
                    EditOleObject(oleObject, window);
                }
            }
        }

        /// <summary>
        /// The editing check runs before EnsurePrerequisite, so no login dialog appears while a
        /// cell is being edited. The usage counter is incremented before the dialog runs, so
        /// cancelled dialogs are counted too.
        /// </summary>
        private void CreateInHouseTemplateHelper()
        {
            using (EnableErrors())
            {
                if (IsExcelIsInEditingMode(CellEditingErrorTextCreateTemplate))
                {
                    return;
                }

                if (EnsurePrerequisite())
                {
                    m_usageCounter.Increment(@"Excel.InHouse.CreateTemplate");
                    DispatchDialogWithPerformanceEnhancements(() => BootstrapperInstance.Container.Resolve<ICreateInHouseTemplateController>().CreateTemplate());
                }
            }
        }

        /// <summary>
        /// Same order as CreateInHouseTemplateHelper, with its own editing phrase and counter key.
        /// </summary>
        private void ModifyInHouseTemplateHelper()
        {
            using (EnableErrors())
            {
                if (IsExcelIsInEditingMode(CellEditingErrorTextEditTemplate))
                {
                    return;
                }

                if (EnsurePrerequisite())
                {
                    m_usageCounter.Increment(@"Excel.InHouse.ModifyTemplate");
                    DispatchDialogWithPerformanceEnhancements(() => BootstrapperInstance.Container.Resolve<ICreateInHouseTemplateController>().ModifyTemplate());
                }
            }
        }

        private void LoadSelectedInHouseDataHelper()
        {
            using (EnableErrors())
            {
                if (EnsurePrerequisite())
                {
                    using (m_cultureChanger.ChangeCulture())
                    {
                        // With zero open workbooks the method returns without a message, and the
                        // culture scope is still disposed.
                        if (ApplicationObject.Workbooks.Count == 0)
                        {
                            return;
                        }

                        var selection = ApplicationObject.Selection;
                        // The counter is incremented only after the synchronous loader dialog
                        // returns, and only for range selections. Any other selection, such as a
                        // shape, goes to the user-error branch.
                        if (selection is Excel.Range selectedRange)
                        {
                            DispatchDialogWithPerformanceEnhancements(() => BootstrapperInstance.Container.Resolve<IInHouseLoaderController>().LoadSelectedExcelData(selectedRange));
                            m_usageCounter.Increment(@"Excel.InHouse.UploadSelected");
                        }
                        else
                        {
                            m_errorSink.ReportUserError("No Quanovel in-house series found to upload");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the OLE object by name on the facade's active sheet and opens the dialog for
        /// its data store type. A failed lookup returns null and does nothing.
        /// </summary>
        private void ShowSeriesEditHelper(string objectName, IExcelWindowFacade window)
        {
            using (EnableErrors())
            {
                if (EnsurePrerequisite())
                {
                    var oleObject = GetOleObjectFromObjectName(objectName, window);
                    EditOleObject(oleObject, window);
                }
            }
        }

        private void SelectObjectRange(string objectName)
        {
            string[] objectNameParts = objectName.Split('!');
            // objectName must have exactly three parts separated by '!'. For example,
            // "Book1!Sheet1" (two parts) or "A!B!C!D" (four parts) return at once, as does an
            // empty third part.
            if (objectNameParts.Length != 3)
            {
                return;
            }

            string dataSetName = objectNameParts[2];
            if (string.IsNullOrEmpty(dataSetName))
            {
                return;
            }

            using (m_cultureChanger.ChangeCulture())
            {
                // Spaces are removed to form the defined name. For example, "Book1!Sheet1!My Set"
                // selects the name "Quanovel_MySet" on the active sheet.
                var rangeName = @"Quanovel_" + dataSetName.Replace(@" ", string.Empty);
                // A chart sheet or any other active sheet that is not a worksheet makes the cast
                // null, and the null-conditional then skips the name lookup.
                var activeSheet = ApplicationObject.ActiveSheet as Excel._Worksheet;
                var rangeNameObject = activeSheet?.Names.Item(rangeName, Missing.Value, Missing.Value);
                if (rangeNameObject == null)
                {
                    return;
                }

                var rangeObject = activeSheet[rangeNameObject.Name];
                if (rangeObject == null)
                {
                    return;
                }

                // A failed Select is logged and not rethrown, so the COM caller never sees it.
                try
                {
                    rangeObject.Select();
                }
                catch (Exception ex)
                {
                    m_logger.LogError(ex, "Unable to select range");
                }
            }
        }

        private void EditOleObject(Excel.OLEObject oleObject, IExcelWindowFacade window)
        {
            // A null object, for example from an empty selection, is ignored without a message.
            if (oleObject is null)
            {
                return;
            }

            IEmbeddedDataStore dataStore;
            using (m_cultureChanger.ChangeCulture())
            {
                // Reading Object inside the culture scope keeps this COM access under the changed
                // culture. The scope ends before the dialog is dispatched.
                dataStore = oleObject.Object as IEmbeddedDataStore;
            }

            if (!(dataStore is null))
            {
                var action = GetAppropriateActionFromDataStore(dataStore, oleObject, window);
                //Resetfocus is done. But if excel windows is not active, this will not have any effect..
                //Dialog could do ole edit and activate excel window.
                if (action != null)
                {
                    DispatchDialogWithPerformanceEnhancements(action);
                }
            }
        }

        private Action GetAppropriateActionFromDataStore(IEmbeddedDataStore dataStore, Excel.OLEObject oleObject, IExcelWindowFacade window)
        {
            using (EnableErrors())
            {
                // Type checks run in a fixed order and the first match wins. The counter is
                // incremented when the action is chosen, not when it runs, and the returned lambda
                // resolves its controller only when it is invoked. Unknown types show a message
                // and yield null, which EditOleObject treats as nothing to do.
                if (EntityDataStore.IsEmbeddedDataStoreOverview(dataStore))
                {
                    m_usageCounter.Increment("Excel.Overview.Edit");
                    return () => BootstrapperInstance.Container.Resolve<IOverviewController>().ShowOverview(oleObject, window);
                }
                if (EntityDataStore.IsEmbeddedDataStoreDocument(dataStore))
                {
                    m_usageCounter.Increment("Excel.Document.Edit");
                    return () => BootstrapperInstance.Container.Resolve<IImportDocumentController>().Import(oleObject, window);
                }
                if (EntityDataStore.IsEmbeddedDataStoreReport(dataStore))
                {
                    m_usageCounter.Increment(@"Excel.Report.Edit");
                    return () => BootstrapperInstance.Container.Resolve<IReportBrowserController>().ShowDialog(oleObject, window);
                }
                if (EntityDataStore.IsEmbeddedDataStoreTimeSeries(dataStore))
                {
                    m_usageCounter.Increment(@"Excel.TimeSeries.Edit");
                    return () => BootstrapperInstance.Container.Resolve<ISelectSeriesController>().ShowDialog(oleObject, window);
                }

                this.m_messageBoxFacade.ShowDialog("Unknown type of data set. Perhaps it was created by a later version of Quanovel.", @"Quanovel Add-in", MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }
        }

        /// <summary>
        /// Determines if a data store should be opened accoridingly to its type. If the type is unknown no dialog will be shown.
        /// </summary>
        /// <param name="dataStore">The data store whose type is determined.</param>
        /// <param name="action">The action performed for this data store. "Refresh" by default.</param>
        /// <returns>True if the type is known, false other wise.</returns>
        private bool ValidateAndIncrementDataStoreUsage(IEmbeddedDataStore dataStore, string action = "Refresh")
        {
            // Same type order as GetAppropriateActionFromDataStore. The counter key combines type
            // and action: a report store with the default action increments
            // "Excel.Report.Refresh", and with action "Edit" it increments "Excel.Report.Edit".
            if (EntityDataStore.IsEmbeddedDataStoreOverview(dataStore))
            {
                m_usageCounter.Increment($"Excel.Overview.{action}");
                return true;
            }
            if (EntityDataStore.IsEmbeddedDataStoreDocument(dataStore))
            {
                m_usageCounter.Increment($"Excel.Document.{action}");
                return true;
            }
            if (EntityDataStore.IsEmbeddedDataStoreReport(dataStore))
            {
                m_usageCounter.Increment($"Excel.Report.{action}");
                return true;
            }
            if (EntityDataStore.IsEmbeddedDataStoreTimeSeries(dataStore))
            {
                m_usageCounter.Increment($"Excel.TimeSeries.{action}");
                return true;
            }

            this.m_messageBoxFacade.ShowDialog("Unknown type of data set. Perhaps it was created by a later version of Quanovel.", @"Quanovel Add-in", MessageBoxButton.OK, MessageBoxImage.Hand);
            return false;
        }

        private void ShowTaskProgressDialog(IExcelWindowFacade window)
        {
            using (EnableErrors())
            {
                // Shown only when the entity data store holds tasks. With zero tasks nothing is
                // resolved or displayed.
                if (m_entityDataStore.Tasks.Count > 0)
                {
                    var progressController = BootstrapperInstance.Container.Resolve<ICalculationProgressController>();
                    using (m_cultureChanger.ChangeCulture())
                    {
                        DispatchDialogWithPerformanceEnhancements(() => progressController.ShowDialog(m_entityDataStore.Tasks, window));
                    }
                }
            }
        }

        /// <summary>
        /// Performance enhancements to handle rapidly switching contexts between the .NET and Win32 UI thread models.
        /// </summary>
        /// <param name="action"></param>
        private static void DispatchDialogWithPerformanceEnhancements(Action action)
        {
            // Dispatcher.CurrentDispatcher belongs to the calling thread, so Invoke runs the
            // action synchronously and returns after the dialog closes. Exceptions from the action
            // reach the caller's catch blocks.
            Dispatcher.CurrentDispatcher.Invoke(action);
        }

        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        private Excel.OLEObject GetOleObjectFromObjectName(string objectName, IExcelWindowFacade window)
        {
            // The text after the last '!' names the OLE object, so "Book1!Sheet1!Object 2" looks
            // up "Object 2". A string without '!' is used whole, because LastIndexOf returns -1
            // and the substring then starts at 0. A missing active sheet, or a result that is not
            // an OLEObject, yields null with a debug log entry.
            using (m_cultureChanger.ChangeCulture())
            {
                Excel._Worksheet activeSheet = window.ActiveSheet;
                Excel.OLEObject clickedOleObject;
                if (activeSheet != null)
                {
                    var nameString = objectName.Substring(objectName.LastIndexOf("!", StringComparison.Ordinal) + 1);
                    clickedOleObject = activeSheet.OLEObjects(nameString) as Excel.OLEObject;
                }
                else
                {
                    if (m_logger.IsDebugEnabled)
                    {
                        m_logger.LogDebug($"Could not get the active sheet from object string, {objectName}.");
                    }
                    return null;
                }

                if (clickedOleObject != null)
                {
                    return clickedOleObject;
                }

                if (m_logger.IsDebugEnabled)
                {
                    m_logger.LogDebug($"Could not get the OLEObject from object string, {objectName}.");
                }
                return null;
            }
        }

        /// <summary>
        /// Opens the report browser for a new report, with a null OLE object. The cell-editing
        /// message uses the data-set phrase.
        /// </summary>
        private void ShowReportHelper(IExcelWindowFacade window)
        {
            if (IsExcelIsInEditingMode(CellEditingErrorTextDataSet))
            {
                return;
            }

            if (EnsurePrerequisite())
            {
                DispatchDialogWithPerformanceEnhancements(() => BootstrapperInstance.Container.Resolve<IReportBrowserController>().ShowDialog(null, window));
            }
        }

        /// <summary>
        /// Same pattern as ShowReportHelper, with the series selection controller.
        /// </summary>
        private void ShowDataSetHelper(IExcelWindowFacade window)
        {
            if (IsExcelIsInEditingMode(CellEditingErrorTextDataSet))
            {
                return;
            }

            if (EnsurePrerequisite())
            {
                DispatchDialogWithPerformanceEnhancements(() => BootstrapperInstance.Container.Resolve<ISelectSeriesController>().ShowDialog(null, window));
            }
        }

        /// <summary>
        /// Same pattern as ShowReportHelper, with the overview controller.
        /// </summary>
        private void ShowOverviewHelper(IExcelWindowFacade window)
        {
            if (IsExcelIsInEditingMode(CellEditingErrorTextDataSet))
            {
                return;
            }

            if (EnsurePrerequisite())
            {
                DispatchDialogWithPerformanceEnhancements(() => BootstrapperInstance.Container.Resolve<IOverviewController>().ShowOverview(null, window));
            }
        }

        private bool IsExcelIsInEditingMode(string message)
        {
            // Returns true to tell the caller to stop. The message uses the WPF MessageBox
            // directly rather than the injected facade, so it also works before injection.
            if (!IsExcelMaybeNotInEditingMode())
            {
                MessageBox.Show($@"Please exit cell editing before {message}", @"Cell is being edited", MessageBoxButton.OK, MessageBoxImage.Hand);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The about box is shown only after prerequisites pass.
        /// </summary>
        private void ShowAboutHelper()
        {
            if (EnsurePrerequisite())
            {
                DispatchDialogWithPerformanceEnhancements(() => BootstrapperInstance.Container.Resolve<IAboutBoxController>().ShowDialog());
            }
        }
        private void ShowHelpHelper()
        {
            if (EnsurePrerequisite())
            {
                // The URI is built from the fixed "content" key and handed to the default browser
                // service. Nothing is dispatched, because the add-in shows no dialog here.
                m_browser.BrowseTo(m_helpUriProvider.ConstructUri(@"content"));
            }
        }

        /// <summary>
        /// There is no EnsurePrerequisite call, so the feedback dialog opens without credential or
        /// version checks.
        /// </summary>
        private void SendFeedbackHelper()
        {
            using (EnableErrors())
            {
                m_feedbackController.ShowDialog();
            }
        }

        /// <summary>
        /// Refreshes every OLE object on every worksheet of the active workbook, then the
        /// workbook's UDFs, then asks RTD to update and shows task progress. The active window is
        /// captured before the loop and activated again afterwards when refreshedOk is true.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private void RefreshAllDataSetsHelper(bool onlyNewObjects, IExcelWindowFacade window)
        {
            using (EnableErrors())
            {
                if (EnsurePrerequisite())
                {
                    Excel.Window activeWindow = ApplicationObject.ActiveWindow;
                    bool refreshedOk = false;
                    using (m_cultureChanger.ChangeCulture())
                    {
                        m_usageCounter.Increment(@"Excel.All.Refresh");
                        Excel.Workbook activeWorkbook = ApplicationObject.ActiveWorkbook;
                        // With no active workbook the method returns before the RTD request and
                        // the progress dialog. The culture scope is still disposed by its using
                        // statement.
                        if (activeWorkbook is null)
                        {
                            return;
                        }

                        foreach (var sheet in activeWorkbook.Worksheets)
                        {
                            // Chart sheets and any other sheets that are not worksheets fail the
                            // pattern and are skipped.
                            if (sheet is Excel._Worksheet excelSheet)
                            {
                                // Passing Missing.Value asks for the whole OLEObjects collection
                                // rather than one item. A result that is not enumerable becomes a
                                // user error with an explanation instead of a COM failure.
                                var objects = excelSheet.OLEObjects(System.Reflection.Missing.Value) as System.Collections.IEnumerable;
                                if (objects is null)
                                {
                                    m_logger.LogError("Could not enumerate OLE objects since the collection was not enumerable");
                                    throw new UserErrorException("Failed to get a list of objects in the sheet.\nThis can happen if the display option for objects in this workbook is set to 'Hide objects' in the Options|Advanced in Excel.");
                                }

                                // refreshedOk is overwritten for each worksheet, so it holds the
                                // result for the last worksheet processed. With no worksheets it
                                // stays false and the window is not activated.
                                refreshedOk = RefreshOleObjects(objects.Cast<Excel.OLEObject>(), onlyNewObjects);
                            }
                        }

                        // Runs once after all worksheets, still inside the culture scope.
                        m_udfRefresher.RefreshExplicit(activeWorkbook);
                    }
                    if ((activeWindow != null) && refreshedOk)
                    {
                        activeWindow.Activate();
                    }

                    // These run outside the culture scope. OnRtdRequestUpdate checks prerequisites
                    // again before raising the event.
                    OnRtdRequestUpdate(true);
                    ShowTaskProgressDialog(window);
                }
            }
        }

        /// <summary>
        ///  Refreshes the chart.
        ///  Refresh is pear I320107_NullRefWhenEditOleLater solution to workaround bug in excel.
        ///  Perhaps the pear solutions can be removed after next excelversion.
        /// </summary>
        /// <param name="firstVerb">field to know first verb done.</param>
        /// <param name="oleObject">refreshs this object.</param>
        [ComVisible(true), MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        private static bool RefreshEmbeddedChart(ref bool firstVerb, Excel.OLEObject oleObject)
        {
            // Calls the default verb, then a second verb chosen by firstVerb. A call with
            // firstVerb true uses one verb and clears the flag through the ref parameter, and
            // later calls use the other, so the caller's flag carries state between objects.
            // Success always returns true, and any failure is wrapped with the object's name.
            try
            {
                oleObject.Verb();
                //pear only updates in the second verb???
                if (firstVerb)
                {
                    oleObject.Verb((Excel.XlOLEVerb)5);
                    firstVerb = false;
                }
                else
                {
                    oleObject.Verb((Excel.XlOLEVerb)6);
                }

                return true;
            }
            catch (Exception exception)
            {
                throw new InvalidOperationException($"Refreshing object '{oleObject.Name}' failed.", exception);
            }
        }

        ///<summary>
        ///shows the settings dialog
        ///</summary>
        private static bool? ShowSettingsHelper()
        {
            // res starts as false and is overwritten by the lambda. Invoke on the current
            // dispatcher is synchronous, so the value is set before it is returned. A null dialog
            // result stays null here.
            bool? res = false;
            Dispatcher.CurrentDispatcher.Invoke(() => {
                res = BootstrapperInstance.Container.Resolve<ISettingsController>().ShowSettings();
            });
            return res;
        }

        /// <summary>
        /// Decides whether the user may proceed. It first tries a fast path from the cached login
        /// type, then runs a verification shown by a progress tracker when a user name exists, and
        /// finally opens the settings dialog, whose result becomes the answer. The configuration is
        /// loaded synchronously by blocking on Result.
        /// </summary>
        private bool EnsureCredentials()
        {
            var cfg = m_settingsRepository.Load<IConnectorConfiguration>().Result;

            // Fast path: when m_loginType is the known non-ThirdParty value and both user name and
            // password are set, the method returns at once. Unknown never matches, so the first
            // call always goes on to verification when a user name is present.
            switch (m_loginType)
            {
                case LoginType.Quanovel when !string.IsNullOrEmpty(cfg.UserName) && !string.IsNullOrEmpty(cfg.Password):
                    return true;
                case LoginType.ThirdParty when (m_tokenProviderStatus?.HasCachedValidToken() ?? false):
                    // Skip verification if valid lock exists. Users without lock will attempt verification below.
                    return true;
            }

            // If the username is blank, the user can't have logged in; skip verification.
            if (!string.IsNullOrEmpty(cfg.UserName))
            {
                // If this is the first time we're using this login type, we need to verify the login to know which one is used.
                var progressTracker = Container.Resolve<IProgressTrackerController>();
                // The token source lets the progress tracker cancel the verification. A cancelled
                // or faulted task fails the RanToCompletion check below and leads to the settings
                // dialog.
                var cts = new System.Threading.CancellationTokenSource();
                // The verification runs on a thread-pool thread, so m_loginType and
                // m_tokenProviderStatus are written from there. Once the type is known, later runs
                // skip the account check and only test the password or the token.
                var verifyCredentials = Task.Run(async () =>
                {
                    if (m_loginType == LoginType.Unknown)
                    {
                        // Verify credentials to determine login type.
                        var accountStatus = await Container.Resolve<AccountVerifier>().VerifyAccountInformation(cts.Token).ConfigureAwait(false);
                        // The third-party token provider is resolved only for third-party
                        // accounts. m_tokenProviderStatus therefore stays null for Quanovel
                        // logins, and the fast path above treats null as "no cached token".
                        m_loginType = AccountInformationHandler.IsThirdParty(accountStatus) ? LoginType.ThirdParty : LoginType.Quanovel;
                        if (m_loginType == LoginType.ThirdParty)
                            m_tokenProviderStatus = Container.Resolve<Func<ITokenProviderStatus>>()();
                    }
                    // Return true if login type is Quanovel and password has been provided (either from cache or the username/password was just tested)
                    // Return true if login type is ThirdParty and token is valid (falsle is returned if a login is required).
                    return m_loginType switch
                    {
                        LoginType.Quanovel => !string.IsNullOrEmpty(cfg.Password),
                        LoginType.ThirdParty => !(await m_tokenProviderStatus.EarlyRenewalOfTokenIfNeeded().ConfigureAwait(false)).Item1,
                        _ => false
                    };
                }
                );
                // The task and its cancellation source are handed to the progress tracker together
                // with a status text, and the task's state is read right after this call.
                progressTracker.ShowProgressTracker(verifyCredentials, cts,"Obtaining account status...");

                // Only a completed task with a true result counts. A false result, such as a
                // third-party token whose renewal reports that a login is required, falls through
                // to the settings dialog.
                if (verifyCredentials.Status == TaskStatus.RanToCompletion && verifyCredentials.Result == true)
                {
                    return true;
                }
            }

            // Reached with an empty user name, or after a verification that failed, did not finish
            // or returned false. A null dialog result is treated as false.
            m_logger.LogDebug(@"EnsureCredentials: User must log in.");
            var res = ShowSettingsHelper();
            m_logger.LogDebug($@"EnsureCredentials: Dialog result {res}.");
            return res.GetValueOrDefault();
        }

        private bool EnsurePrerequisite()
        {
            // Gate for most actions: credentials come first, then the running add-in version must
            // equal the installed product version, then one-time setup runs. A false return stops
            // the caller; only the messages already shown explain why.
            if (!EnsureCredentials())
            {
                return false;
            }

            var executingAssemblyVersion = (Assembly.GetExecutingAssembly()?.GetName().Version) ?? new Version(0, 0, 0, 0);
            if (!executingAssemblyVersion.Equals(m_productInformation.InstalledVersion))
            {
                m_errorSink.ReportUserError("Outdated Excel add-in runtime detected. Please restart Excel to apply the latest version of the add-in.");
                return false;
            }

            //NOTE: Do not try to read the workbook in this method,
            //as this method is used to do initialization, and if Excel is being opened
            //by double-clicking an Excel file, the workbook is not yet loaded at this point.

            //The AllowedDownloadHosts NEEDS to be set for every single interaction we have with
            //the Quanovel Financial Webservice - since it's only used to prevent unauthorized data downloads
            //we set it to AllowAll permanently for the Add-In.

            SetAllowDownloads();

            // Started on the first call that gets this far and kept in the field, so later
            // prerequisite checks do not start it again.
            if (m_backgroundTaskService == null)
            {
                m_backgroundTaskService = Container.Resolve<BackgroundTaskService>();
                m_backgroundTaskService.Run();
            }

            // Each notification is sent only while the manager reports that stage as incomplete,
            // so repeated checks send each one at most once. A null manager skips this step.
            if (m_resetManager != null)
            {
                if (!m_resetManager.IsInitializationCompleted)
                    m_resetManager.NotifyInitializationCompleted();
                if (!m_resetManager.IsImportantInitializationCompleted)
                    m_resetManager.NotifyImportantInitializationCompleted();
            }

            return true;
        }

        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        private bool IsExcelMaybeNotInEditingMode()
        {
            // Excel not being Ready counts as editing. Otherwise the enabled state of a built-in
            // worksheet menu bar button, found by control id with a recursive search, decides. If
            // the button is absent or the probe throws, the result is "maybe not editing" and the
            // action proceeds.
            try
            {
                if (!ApplicationObject.Ready)
                {
                    return false;
                }
                var command = ApplicationObject.CommandBars[@"Worksheet Menu Bar"].FindControl(MsoControlType.msoControlButton, 18, Missing.Value, Missing.Value, true);
                if (command != null)
                {
                    return command.Enabled;
                }
                return true;
            }
            catch (Exception ex)
            {
                m_logger.LogWarning(ex, @"Unable to determine if Excel is in editing mode.");
                return true;
            }
        }

        /// <summary>
        /// AllowDownloads.IsAllowed is static. The instance flag limits it to one write, and
        /// nothing in this class sets it back to false.
        /// </summary>
        private void SetAllowDownloads()
        {
            if (!m_allowDownloadsSet)
            {
                AllowDownloads.IsAllowed = true;
                m_allowDownloadsSet = true;
            }
        }

        #endregion

        #region Nested type: LoginType

        /// <summary>
        /// Unknown is the zero value, so the default of the enum and the field initializer of
        /// m_loginType agree.
        /// </summary>
        private enum LoginType
        {
            Unknown = 0,
            Quanovel = 1,
            ThirdParty = 2
        }

        #endregion
    }
}
