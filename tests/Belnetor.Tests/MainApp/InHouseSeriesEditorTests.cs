/*
 * Runs the client program against DataServerFixture's URL and changes its in-house database
 * through the ICentralDatabaseCommunicator resolved from the program's container. The delete test
 * goes through InHouseSeriesEditorViewModel, seen as ISeriesProviderEditorController; its view,
 * move-or-copy controller and error sink come from MyListsTests.Fake. Because the delete's outcome
 * only reaches the sink, the test waits on the first ReportError. The copy-and-move test calls
 * CopyOrMoveEntities directly. Both tests read series back with AvoidCache, so a cached copy
 * cannot hide the change on the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.MainApp.Modules.MySeriesActivity;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;
using Belnetor.Tests.Analytics;
using Belnetor.Tests.Communication;
using Unity;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient;
using Xunit;

namespace Belnetor.Tests.MainApp
{
    // My series' delete (the toolbar's and the "Delete in-house series" action's) through the
    // central database's editor, as SeriesProviderViewModel calls it, and its move or copy as
    // MoveOrCopyInHouseSeriesController sends it, against the data server stand-in's in-house
    // database.
    public sealed class InHouseSeriesEditorTests : IClassFixture<DataServerFixture>
    {
        /// <summary>
        /// xUnit builds the fixture once for the class, and both tests use its server.
        /// </summary>
        private readonly DataServerFixture m_server;

        public InHouseSeriesEditorTests(DataServerFixture server) => m_server = server;

        [Fact]
        public async Task DeletingInHouseSeriesRemovesThemFromAWritableDatabaseAndReportsTheOneAReadOnlyDatabaseKeeps()
        {
            // The program is disposed when the test ends.
            using var program = new DocumentCalculationTests.Program(m_server.Url);
            program.Run();
            var communicator = program.Container!.Resolve<ICentralDatabaseCommunicator>();
            var reported = new TaskCompletionSource<string>();
            // The first ReportError completes reported. A format call is formatted with args[1] as
            // its argument array; otherwise the exception's message is used. Later reports are
            // ignored by TrySetResult. Any other IErrorSink member has no entry in the table, so
            // calling it would throw in Fake.Invoke.
            var sink = MyListsTests.Fake.Of<IErrorSink>(new()
            {
                ["ReportError"] = args => reported.TrySetResult(args[0] is string format ? string.Format(format, (object[])args[1]) : ((Exception)args[0]).Message),
            });
            // Fake strips only "get_", so a setter keeps its set_ name in the table; the entry
            // just accepts the editor's Model.
            var view = MyListsTests.Fake.Of<IView<InHouseSeriesEditorViewModel>>(new() { ["set_Model"] = _ => null! });
            ISeriesProviderEditorController editor = new InHouseSeriesEditorViewModel(view, communicator,
                MyListsTests.Fake.Of<IMoveOrCopyInHouseSeriesController>(new()), sink);
            // The identifiers below carry the ih:mb: prefix, so the provider is looked up under
            // mb.
            Assert.True(program.Container.Resolve<ISeriesProviderManager>().TryGetSeriesProvider("mb", out var provider));

            // One series sits in a writable database and one in the read-only Archive.
            editor.Delete(provider, new[] { EntityIdentifier.TimeSeries("ih:mb:Main:budget"), EntityIdentifier.TimeSeries("ih:mb:Archive:cpi_basket") });

            // The 30-second limit stops the test from hanging if no report ever arrives.
            Assert.Equal("ih:mb:Archive:cpi_basket was not deleted: The database Archive is read only", await reported.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            // The series are read back by their database-qualified names, without the provider
            // prefix.
            var read = await Task.WhenAll(communicator.GetEntities(new[] { "Main:budget", "Archive:cpi_basket" }, CachePreference.AvoidCache, CancellationToken.None));
            // The deleted series now reads as not found, while the read-only database's copy still
            // has data.
            Assert.Equal("Not found", read[0].DownloadError!.Message);
            Assert.NotNull(read[1].Data);
        }

        [Fact]
        public async Task SeriesAreCopiedOrMovedToTheDatabaseChosenAndATakenNameIsKeptUnlessOverwritingIsAsked()
        {
            using var program = new DocumentCalculationTests.Program(m_server.Url);
            program.Run();
            var communicator = program.Container!.Resolve<ICentralDatabaseCommunicator>();
            var databases = await program.Container.Resolve<ICentralDatabaseDefinitionCollectionSource>().LoadDefinitions();
            var main = databases.Single(d => d.Description == "Main database");
            var projects = databases.Single(d => d.Description == "Project database");

            // As the controller sends the dialog's choice: the series picked, the database chosen, no overwriting.
            var copied = await Task.WhenAll(communicator.CopyOrMoveEntities(new[] { "ih:mb:Archive:cpi_basket", "ih:mb:Archive:sales_north" }, main.Name, true, false, CancellationToken.None));
            var moved = await Task.WhenAll(communicator.CopyOrMoveEntities(new[] { "ih:mb:Main:costs_total", "ih:mb:Main:gone" }, projects.Name, false, false, CancellationToken.None));

            Assert.Equal(CentralDatabaseResponseType.Ok, copied[0].Result().ResponseType);
            // Main already holds sales_north, so that copy is skipped with the server's message
            // rather than failing.
            Assert.True(copied[1].Result().Skipped);
            Assert.Equal("A series Main:sales_north exists already", copied[1].Result().ServerMessage);
            Assert.Equal(CentralDatabaseResponseType.Ok, moved[0].Result().ResponseType);
            // gone does not exist, so its move is flagged SourceNotFound.
            Assert.True(moved[1].Result().SourceNotFound);
            var read = await Task.WhenAll(communicator.GetEntities(new[] { "Main:cpi_basket", "Archive:cpi_basket", "Projects:costs_total", "Main:costs_total", "Main:sales_north" },
                CachePreference.AvoidCache, CancellationToken.None));
            // The copy leaves Archive:cpi_basket in place, while the move removes
            // Main:costs_total, so only the fourth read has no data.
            Assert.Equal(new[] { true, true, true, false }, read.Take(4).Select(r => r.Data != null));
            // The skipped copy left Main's own sales_north as it was, with 12 observations.
            Assert.Equal(12, read[4].Result().Observations.Count);

            // The last flag now asks for overwriting.
            var overwritten = await Task.WhenAll(communicator.CopyOrMoveEntities(new[] { "ih:mb:Archive:sales_north" }, main.Name, true, true, CancellationToken.None));

            Assert.Equal(CentralDatabaseResponseType.Ok, overwritten[0].Result().ResponseType);
            var copy = (await communicator.GetEntities(new[] { "Main:sales_north" }, CachePreference.AvoidCache, CancellationToken.None).Single()).Result();
            // Main:sales_north now holds the Archive series, annual with 4 observations.
            Assert.Equal((SeriesCalendarFrequency.Annual, 4), (copy.Calendar.Frequency, copy.Observations.Count));
        }
    }
}
