using System.Linq;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore;
using Belnetor.Excel.Modules.Overview;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using Belnetor.Tests.Communication;
using ExcelHost;
using Microsoft.Office.Interop.Excel;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// A new data set made in the select series dialog, on the Excel stand-in with series from the
    /// data server stand-in: the series chosen in its search pane become its rows
    /// (SelectSeriesViewModel.AddSeries hands them to SeriesRowLoader) and OK has the task performer
    /// write it (SelectSeriesViewModel's close). The dialog and its progress dialog need WPF, so the
    /// test starts at the classes they call; the progress dialog's part (running the tasks) is done
    /// by the test.
    /// </summary>
    public sealed class DataSetTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public DataSetTests(DataServerFixture server) => m_server = server;

        /// <summary>The embedded data set object that Excel creates by its ProgId (a COM class).</summary>
        private sealed class EmbeddedDataStoreObject : IEmbeddedDataStore
        {
            public string Data { get; set; }

            public bool JustCopied { get; set; }

            public bool ContainsDiscontinued { get; set; }
        }

        /// <summary>The progress dialog runs the tasks and closes with their success.</summary>
        private sealed class RunningProgress : ICalculationProgressController
        {
            public bool? ShowDialog(CalculationTaskCollection tasks, IExcelWindowFacade window)
            {
                tasks.StartCalculations(window).GetAwaiter().GetResult();
                return tasks.ReportedError == null;
            }
        }

        /// <summary>
        /// The add-in's registrations of what the dialog's model and the task performer use
        /// (ExcelBootstrapper's, OutputSettingsModule's, ReportBrowserModule's facade).
        /// </summary>
        private IUnityContainer CreateContainer(ExcelApplication excel)
        {
            var user = CommunicationRegistrationTests.User(m_server.Url);
            user.Keys["UsageStatistics"] = new() { ["IsActive"] = 0 };
            var container = CommunicationRegistrationTests.CreateContainer(user);
            container.RegisterInstance<IApplicationInformation>(new ApplicationInformationBase("Belnetor", "belnetor", "help"));
            container.RegisterInstance<ICultureChanger>(new CultureChanger(1033));
            container.RegisterInstance<IExcelApplicationSource>(new ExcelApplicationSource { ExcelApplication = excel });
            container.RegisterType<IEntityDataStore, EntityDataStore>();
            container.RegisterType<ICustomTitleGenerator, CustomTitleGenerator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IExcelSeriesWithRevisionsCatalog, ExcelSeriesWithRevisionsCatalog>(new ContainerControlledLifetimeManager());
            container.RegisterType<IExcelApplicationFacade, ExcelApplicationFacade>();
            new OutputSettingsModule(container, container.Resolve<IApplicationInformation>()).RegisterTypes(null);
            container.RegisterInstance<ICalculationProgressController>(new RunningProgress());
            return container;
        }

        [Fact]
        public void Two_series_chosen_in_the_search_pane_are_written_to_the_sheet_as_a_new_data_set_on_OK()
        {
            var excel = new ExcelApplication();
            excel.RegisterClass(EmbeddedDataStoreComObject.ProgId, () => new EmbeddedDataStoreObject());
            excel.Workbooks.Add();
            var container = CreateContainer(excel);
            container.Resolve<AccountVerifier>().VerifyAsync().GetAwaiter().GetResult();
            // As SelectSeriesController makes a new data set; the dialog's raw settings set its type.
            var definition = new SeriesDataStoreDefinition(container.Resolve<IOutputSettings>(), container.Resolve<ZallaRen.Common.IClock>())
            {
                CanSelectTarget = true, IsCreate = true, DataStoreType = "Raw"
            };

            // The search pane's rows name their entity; a region among them is no series.
            var chosen = new[] { new EntityIdentifier("usgdp", "TimeSeries"), new EntityIdentifier("US", "Region"), new EntityIdentifier("degdp", "TimeSeries") };
            container.Resolve<SeriesRowLoader>().AddAsync(definition, chosen).GetAwaiter().GetResult();

            Assert.Equal(["usgdp", "degdp"], definition.Entities.Select(row => row.PrimaryName));
            Assert.All(definition.Entities, row => Assert.False(string.IsNullOrEmpty(row.Title)));

            var performer = container.Resolve<TaskPerformer>();
            Assert.True(performer.PerformTasks(definition, new ExcelWindowFacade(container.Resolve<IExcelApplicationSource>())));

            // Raw output in columns below the object: the common title, each series' title over
            // its dates and values.
            var sheet = (_Worksheet)excel.ActiveSheet;
            Assert.Equal("Gross domestic product, national currency, bn", (string)sheet.Range["A3"].Value2);
            Assert.Equal(("United States", "Germany"), ((string)sheet.Range["B4"].Value2, (string)sheet.Range["D4"].Value2));
            Assert.Equal((20953.2, 3448.2), ((double)sheet.Range["B5"].Value2, (double)sheet.Range["D5"].Value2));
            var stored = ((EmbeddedDataStoreObject)performer.OleObject.DataStore).Data;
            Assert.Contains("<Entity PrimaryName=\"usgdp\"", stored);
            Assert.Contains("<Entity PrimaryName=\"degdp\"", stored);
        }
    }
}
