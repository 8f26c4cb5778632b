/*
 * Tests macro offering end to end against the data server fixture. It saves a macro model through
 * MacroFileRepository into the first directory of the remote storage. Then it lets
 * AvailableMacrosProvider match two series rows against the saved meta matcher. It polls because
 * loading runs in the background, then checks the offers, the listed groups and what a reload of
 * the saved metadata returns. Errors go to a fake IErrorSink whose ReportError records its first
 * argument, so a failure stops the wait early and shows up in the assertions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Tests.Communication;
using Belnetor.Tests.MainApp;
using Xunit;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Tests.Analytics;

/// <summary>
/// A macro as the macro editor saves it (its text with the entry points, group, region filter
/// and meta matcher that the editor sets) through the macro file repository to the server's
/// file store: the series rows of a search are offered it when its meta matcher takes them, the
/// editor's groups hold its group, and opening it gives back what was saved.
/// </summary>
public sealed class MacroOfferTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public MacroOfferTests(DataServerFixture server)
    {
        m_server = server;
    }

    /// <summary>
    /// Each row is a TimeSeries entity whose only meta attribute is Region, so the meta matcher can
    /// accept or reject it on that attribute alone.
    /// </summary>
    private static EntityInstanceThatHasAnInstanceViewModel Row(string name, string region) =>
        new(new StringWithTranslation(name), new BasicEntity(name, "TimeSeries", new MetaAttributeCollection(new Dictionary<string, object> { ["Region"] = region }).MakeReadOnly()),
            true, 0, false, false, false, false, null, null, null, null);

    [Fact]
    public async Task ASavedMacroIsOfferedForTheSeriesItsMetaMatcherTakesAndItsGroupIsListed()
    {
        var connector = DataServerFixture.CreateConnector(m_server.Configuration());
        var storage = new StorageRepository(new RemoteStorageProvider(connector, new ProviderConfigurationSource(DataServerFixture.CreateFileLoader(connector))));
        var repository = new MacroFileRepository(null, storage);
        var matcher = new MemoryStream();
        // The matcher keeps only entities whose Region is "se". The model stores it as the
        // DataContract XML text, decoded from the stream as UTF-8.
        new DataContractSerializer(typeof(MetaMatcher)).WriteObject(matcher, new MetaMatcher { Conditions = { new MetaMatchCondition { Attribute = "Region", Values = { "se" } } } });
        var macro = new MacroDataModel
        {
            Macro = "Document+Result rebase(TimeSeries series) { return series; }",
            EntryPoints = new[] { "rebase(System.EntityTypes.TimeSeries)" }.ToReadOnlySet(),
            Group = "Growth",
            RegionFilter = "se",
            MetaMatcher = System.Text.Encoding.UTF8.GetString(matcher.ToArray()),
            IsAvailableForEntities = true,
            IsValid = true,
        };
        // The file goes into the first directory the repository lists, under the macro extension.
        var path = (await repository.ListDirectories()).First().Path.Combine("rebase.mbndm");
        await repository.Save(path, macro, CancellationToken.None);

        // The provider reads from the same storage the repository wrote to, so it sees the new
        // macro.
        var macros = new MacroProvider(storage, null);
        var errors = new List<object>();
        var rows = new[] { Row("segdp", "se"), Row("usgdp", "us") };
        // Loading continues in the background. The sink's lambda returns null and only records the
        // error.
        new AvailableMacrosProvider(macros, MyListsTests.Fake.Of<IErrorSink>(new() { ["ReportError"] = args => { errors.Add(args[0]); return null; } })).LoadAvailableMacros(rows);
        // The loop waits up to 500 × 10 ms, about five seconds, for the last row to finish. It
        // stops at once if an error has been reported.
        for (int wait = 0; !rows[1].FinishedLoadingMacros && errors.Count == 0 && wait < 500; wait++)
            await Task.Delay(10);

        Assert.Empty(errors);
        // Only segdp, whose Region is "se", is offered the macro. The identifier is "#" plus the
        // entry name, with the series name as its argument.
        Assert.Equal(new[] { "#rebase(segdp)" }, rows[0].AvailableMacros.SelectMany(m => m.EntityIdentifiers).Select(e => e.PrimaryName));
        // usgdp has Region "us", so the matcher rejects it.
        Assert.Empty(rows[1].AvailableMacros);
        Assert.Equal(new[] { "Growth" }, await macros.ListGroups());
        var opened = new MacroDataModel();
        // Load returns a pair whose second item is the saved metadata. Only that metadata is
        // applied to a fresh model.
        opened.InitializeMeta((await repository.Load(path, CancellationToken.None)).Item2);
        // Comparing two tuples reports every mismatched field in one failure.
        Assert.Equal((macro.EntryPoints.Single(), "Growth", "se", macro.MetaMatcher, true),
            (opened.EntryPoints.Single(), opened.Group, opened.RegionFilter, opened.MetaMatcher, opened.IsAvailableForEntities));
    }
}
