/*
 * Builds a MyListConverter on the remote file store of the data server fixture and moves a
 * document list with two channels and one child list into the store's one My lists folder. The
 * converter takes the new names in order, first the list's, then the child lists', and returns a
 * map from the document's list identifiers to the identifiers of the new files. The test then
 * reads the child's file back and checks its parent path, its key type, and channels that carry
 * the list's keys and key descriptions beside the child's own expressions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Belnetor.MainApp.Modules.MyListsActivity;
using Belnetor.Tests.Communication;
using Xunit;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// A list of an analytics document moved into My lists (the lists panel's convert, once the
/// dialog has its names and folder): the list and its child list become list files on the
/// server, the child under the list with the list's keys and its own expressions, and the
/// document gets the identifiers of the files for its lists.
/// </summary>
public sealed class MyListConverterTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public MyListConverterTests(DataServerFixture server)
    {
        m_server = server;
    }

    [Fact]
    public async Task AListAndItsChildListBecomeListFilesAndTheDocumentGetsTheirIdentifiers()
    {
        // One connector serves both the configuration source and the remote storage, so the files
        // are written to and read from the same server.
        var connector = DataServerFixture.CreateConnector(m_server.Configuration());
        var configuration = new ProviderConfigurationSource(DataServerFixture.CreateFileLoader(connector));
        var storage = new StorageRepository(new RemoteStorageProvider(connector, configuration));
        // MyListsTests.NewList is called anew on each call of the factory, so every use gets a
        // fresh list.
        var converter = new MyListConverter(null, () => MyListsTests.NewList(), null, storage, new MyListTranslator(configuration, NullLogger.Instance), MyListsTests.Converter);

        var list = new ListProperties { Name = "gdp", KeyType = "Region", Description = "GDP" };
        list.Channels.Add(new ListChannelProperties { AnalysisChannelId = "a", Key = "se", KeyDescription = "Sweden", Expression = "segdp", Index = 0 });
        list.Channels.Add(new ListChannelProperties { AnalysisChannelId = "b", Key = "no", KeyDescription = "Norway", Expression = "nogdp", Index = 1 });
        var growth = new ChildListProperties { Name = "growth", Parent = list };
        growth.Channels.Add(new ChildListChannelProperties { AnalysisChannelId = "a", Expression = "segdp_g" });
        growth.Channels.Add(new ChildListChannelProperties { AnalysisChannelId = "b", Expression = "nogdp_g" });
        list.ChildLists.Items.Add(growth);
        // Single throws unless the repository lists exactly one folder, so the test relies on the
        // store having that shape.
        var folder = (await new MyListsRepository(storage, null, new MyListsLocalFolders()).Load()).Single();

        // "nordicgdp" names the list's file; the array names the child lists' files in the order
        // of list.ChildLists.
        var identifiers = await converter.Move(list, "nordicgdp", new[] { "nordicgrowth" }, folder);

        // Each key is "list:doc:" plus a document list's name, and each value is "list:my:" plus
        // the name its file was given.
        Assert.Equal(new Dictionary<string, string> { ["list:doc:gdp"] = "list:my:nordicgdp", ["list:doc:growth"] = "list:my:nordicgrowth" }, identifiers);
        var child = MyListsTests.NewList();
        // AvoidCache reads the file as it was just written, not a cached copy; the read result is
        // disposed once the XML is loaded.
        using (var read = await storage.ReadFile(folder.Path.Combine("nordicgrowth.mbndl"), CachePreference.AvoidCache, CancellationToken.None))
            child.InitializeAsTimeSeriesList(XDocument.Load(read.Data));
        var properties = MyListsTests.Read(child);
        // Parent holds the full path of the parent's file in the same folder, not the list's name.
        Assert.Equal(folder.Path.Combine("nordicgdp.mbndl"), properties.Parent);
        Assert.Equal("Region", child.KeyType);
        // Ordering by Index makes the comparison independent of the order in which the file stores
        // the channels.
        Assert.Equal(new[] { ("se", "Sweden", "segdp_g"), ("no", "Norway", "nogdp_g") },
            properties.Channels.OrderBy(c => c.Index).Select(c => (c.Key, c.KeyDescription, c.Expression)));
    }
}
