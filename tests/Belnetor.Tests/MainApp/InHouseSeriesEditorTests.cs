using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belnetor.MainApp.Modules.MySeriesActivity;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient;
using Xunit;

namespace Belnetor.Tests.MainApp
{
    // My series' delete (the toolbar's and the "Delete in-house series" action's) through the
    // central database's editor, as SeriesProviderViewModel calls it.
    public sealed class InHouseSeriesEditorTests
    {
        [Fact]
        public void DeletingInHouseSeriesAsksTheCentralDatabaseForEachAndReportsTheOneItCouldNotDelete()
        {
            List<string>? asked = null;
            var errors = new List<string>();
            var communicator = MyListsTests.Fake.Of<ICentralDatabaseCommunicator>(new()
            {
                ["Delete"] = args =>
                {
                    asked = ((IEnumerable<string>)args[0]).ToList();
                    return asked.Select(n => Task.FromResult(n == "ih:mb:b"
                        ? new DownloadResult<CentralDatabaseResponse>(new DownloadException("locked"))
                        : new DownloadResult<CentralDatabaseResponse>(new CentralDatabaseResponse(n, "")))).ToList();
                },
            });
            var sink = MyListsTests.Fake.Of<IErrorSink>(new() { ["ReportError"] = args => { errors.Add(((Exception)args[0]).Message); return null!; } });
            var view = MyListsTests.Fake.Of<IView<InHouseSeriesEditorViewModel>>(new() { ["set_Model"] = _ => null! });
            ISeriesProviderEditorController editor = new InHouseSeriesEditorViewModel(view, communicator,
                MyListsTests.Fake.Of<IMoveOrCopyInHouseSeriesController>(new()), sink);

            editor.Delete(null!, new[] { EntityIdentifier.TimeSeries("ih:mb:a"), EntityIdentifier.TimeSeries("ih:mb:b") });

            Assert.Equal(new[] { "ih:mb:a", "ih:mb:b" }, asked);
            Assert.Contains("locked", Assert.Single(errors));
        }
    }
}
