using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.MainApp.Modules.MyListsActivity;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Belnetor.Tests.Communication;
using Xunit;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// Lists made in My lists as the activity's New makes them (a list of regions, then a child list
/// of it with the tree's list as its fixed parent), written by the list document to the server's
/// file store and shown by the lists tree, also after the child is renamed.
/// </summary>
public sealed class MyListsTreeTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public MyListsTreeTests(DataServerFixture server)
    {
        m_server = server;
    }

    [Fact]
    public async Task ARegionListAndItsChildListShowInTheTreeAlsoAfterARename()
    {
        var connector = DataServerFixture.CreateConnector(m_server.Configuration());
        var storage = new StorageRepository(new RemoteStorageProvider(connector, new ProviderConfigurationSource(DataServerFixture.CreateFileLoader(connector))));
        var repository = new MyListsRepository(storage, null, new MyListsLocalFolders());
        var folder = (await repository.Load()).Single();

        var regions = MyListsTests.NewList();
        regions.InitializeAsNewEntityList("nordics", "Region", null, null);
        await MyListDocument.Write(storage, regions, folder.Root.Path.Combine("nordics.mbsf"), folder.Path.Combine("nordics.mbsf"), CancellationToken.None);
        var parent = (await repository.Load(CachePreference.AvoidCache)).Single().VisibleFiles.OfType<MyListsFileItemViewModel>().Single();
        var child = MyListsTests.NewList();
        child.InitializeAsNewTimeSeriesList("gdp", "Region", new SourceAwareMri(parent.Path, folder.Root.Id), null);
        await MyListDocument.Write(storage, child, folder.Root.Path.Combine("gdp.mbndl"), folder.Path.Combine("gdp.mbndl"), CancellationToken.None);

        var listed = (await repository.Load(CachePreference.AvoidCache)).Single().VisibleFiles.OfType<MyListsFileItemViewModel>().Single();
        await ((MyListsFileItemViewModel)listed.ChildLists.Single()).FileItem.Rename("gdpgrowth.mbndl", CancellationToken.None);

        var tree = (await repository.Load(CachePreference.AvoidCache)).Single();
        var list = Assert.IsType<MyListsFileItemViewModel>(Assert.Single(tree.VisibleFiles));
        Assert.Equal(("nordics", "Of Regions"), (list.Name, list.ListTypeDescription));
        var renamed = Assert.IsType<MyListsFileItemViewModel>(Assert.Single(list.ChildLists));
        Assert.Equal(("gdpgrowth", "Region", list), (renamed.Name, renamed.KeyType, renamed.ParentFile));
    }
}
