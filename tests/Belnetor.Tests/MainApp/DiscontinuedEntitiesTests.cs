/*
 * Drives DiscontinuedEntityInformationViewModel with an in-memory catalog, a dialog view that only
 * stores its close result and a title generator whose TimeSeries titles come from Region.
 * Initialize loads each named series and then its listed replacements. Replacements with state 0
 * become options and those with state 2 do not, and each option list ends with a null-named entry.
 * A series the catalog cannot return goes to the error sink as a warning and is dropped.
 * ReplaceAllCommand and the options' IsSelected decide the replacements, and OkCommand closes the
 * view with true and fills Result.
 */
using System.Xml.Linq;
using Belnetor.MainApp.Modules.DiscontinuedEntities.ViewModels;
using Unity;
using ZallaRen;
using Xunit;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Unity;
using ZallaRen.WpfClient;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The discontinued-series dialog: each discontinued series is offered its active replacements,
/// Replace all takes the only one, and OK hands back the replacements and whether to hide the warnings.
/// </summary>
public sealed class DiscontinuedEntitiesTests
{
    /// <summary>
    /// Catalog answers each requested name with a completed task. The task holds the entity whose
    /// PrimaryName matches, or a DownloadResult carrying a DownloadException whose message is "not
    /// found: " and the name. ToList fixes the tasks, so enumerating the result twice does not
    /// build new ones.
    /// </summary>
    private sealed class Catalog(params IEntity[] entities) : IEntityCatalog
    {
        public IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            names.Select(n => Task.FromResult(entities.FirstOrDefault(e => e.PrimaryName == n.Name.Name) is { } e
                ? new DownloadResult<IEntity>(e)
                : new DownloadResult<IEntity>(new DownloadException("not found: " + n.Name.Name)))).ToList();
    }

    /// <summary>
    /// Definitions returns one collection, both directly and as a completed task.
    /// </summary>
    private sealed class Definitions : IEntityDefinitionCollectionSource
    {
        public EntityDefinitionCollection EntityDefinitionCollection { get; } = new();
        public Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync => Task.FromResult(EntityDefinitionCollection);
    }

    /// <summary>
    /// DialogView ignores event subscriptions, and Close only stores its argument in DialogResult.
    /// </summary>
    private sealed class DialogView : IDialogView<DiscontinuedEntityInformationViewModel>
    {
        public DiscontinuedEntityInformationViewModel Model { get; set; }
        public bool? DialogResult { get; set; }
        public event System.ComponentModel.CancelEventHandler Closing { add { } remove { } }
        public event EventHandler Closed { add { } remove { } }
        public void Close(bool result) => DialogResult = result;
    }

    /// <summary>
    /// Warnings keeps every warning's message and throws on any error or info report, so such a
    /// report fails the test. The overload taking an exception and a format keeps the exception's
    /// message.
    /// </summary>
    private sealed class Warnings : ZallaRen.Common.IErrorSink
    {
        public List<string> Reported { get; } = new();
        public void ReportUserError(Exception exception) => throw exception;
        public void ReportUserError(string format, params object[] arguments) => throw new Exception(format);
        public void ReportUserError(Exception exception, string format, params object[] arguments) => throw exception;
        public void ReportError(Exception exception) => throw exception;
        public void ReportError(string format, params object[] arguments) => throw new Exception(format);
        public void ReportError(Exception exception, string format, params object[] arguments) => throw exception;
        public void ReportWarning(Exception exception) => Reported.Add(exception.Message);
        public void ReportWarning(string format, params object[] arguments) => Reported.Add(format);
        public void ReportWarning(Exception exception, string format, params object[] arguments) => Reported.Add(exception.Message);
        public void ReportInfo(Exception exception) => throw exception;
        public void ReportInfo(string format, params object[] arguments) => throw new Exception(format);
        public void ReportInfo(Exception exception, string format, params object[] arguments) => throw exception;
    }

    /// <summary>
    /// Series sets EntityState to the given state and Region to the name, and the title definition
    /// turns Region into the title. The replacement list is added only when there are replacements,
    /// and the collection is made immutable before the entity is built.
    /// </summary>
    private static IEntity Series(string name, int state, params string[] replacements)
    {
        var meta = new MetaAttributeCollection(new Dictionary<string, object> { ["EntityState"] = state, ["Region"] = name });
        if (replacements.Length > 0)
        {
            meta.Add("EntityDiscontinuedReplacements", replacements.Cast<object>().ToList());
        }
        return new BasicEntity(name, "TimeSeries", meta.MakeImmutable());
    }

    private static UnityContainerAdapter Resolver(Catalog catalog)
    {
        var definitions = new Definitions();
        // The one definition makes a TimeSeries title from its Region attribute.
        definitions.EntityDefinitionCollection.LoadFromXml(XElement.Parse("<entities><entity name='TimeSeries' id='1'><title><attr>Region</attr></title></entity></entities>"));
        var container = new UnityContainer();
        container.RegisterInstance<IEntityCatalog>(catalog);
        container.RegisterInstance<ITitleGenerator>(new TitleGenerator(definitions, new TestAttributeSource(new EmptyDictionaryAttributeCollection())));
        return new UnityContainerAdapter(container);
    }

    [Fact]
    public void ReplaceAllTakesTheOnlyActiveReplacementAndOkHidesTheUnsuppressedWarnings()
    {
        // usgdpold has one active replacement, usgdp, plus a discontinued one. uscpiold has two
        // active replacements, so it has no single choice.
        var catalog = new Catalog(Series("usgdpold", 2, "usgdp", "usgdpgone"), Series("usgdp", 0), Series("usgdpgone", 2),
                                  Series("uscpiold", 2, "uscpi1", "uscpi2"), Series("uscpi1", 0), Series("uscpi2", 0));
        var resolver = Resolver(catalog);
        var suppressed = new SeriesListSuppressedDiscontinuedProperties();
        // uscpiold is already on the suppressed list, under channel c.
        suppressed.Channels.Add(new SeriesListSuppressedDiscontinuedSeriesChannelProperties { ChannelId = "c", Name = "uscpiold" });

        var view = new DialogView();
        var dialog = new DiscontinuedEntityInformationViewModel(view, null, catalog, new ZallaRen.AnalyticsProperties.Services.ErrorSink(), resolver);
        dialog.Initialize(new[] { ("usgdpold", "usgdpold"), ("uscpiold", "uscpiold") }, suppressed);

        // usgdpgone has state 2, so it is left out, and each list still ends with the null-named
        // option.
        Assert.Equal(new[] { "usgdp", null }, dialog.Entities.First().Options.Select(o => o.PrimaryName));
        Assert.Equal(new[] { "uscpi1", "uscpi2", null }, dialog.Entities.Last().Options.Select(o => o.PrimaryName));

        // For usgdpold, ReplaceAll picks usgdp, its only active option.
        dialog.ReplaceAllCommand.Execute(null);
        // The ambiguous series is cleared, so OK waits for the user's choice.
        Assert.False(dialog.OkCommand.CanExecute(null));
        // The user now picks uscpi2 for the ambiguous series, which lets OK run.
        dialog.Entities.Last().Options.First(o => o.PrimaryName == "uscpi2").IsSelected = true;
        dialog.OkCommand.Execute(null);

        Assert.True(view.DialogResult);
        // Each old name maps to the name that was chosen for it.
        Assert.Equal(new Dictionary<string, string> { ["usgdpold"] = "usgdp", ["uscpiold"] = "uscpi2" }, dialog.Result.Replacements);
        Assert.False(dialog.Result.IsSampleRequested);
        // usgdpold is shown and is not on the suppressed list, and HideAllWarnings comes out true.
        // In the next test every shown series is already suppressed, and it comes out false.
        Assert.True(dialog.Result.HideAllWarnings);
    }

    [Fact]
    public void ASeriesThatCannotBeLoadedIsReportedAndLeftOutAndSuppressedOnesAreNotHiddenAgain()
    {
        // The catalog holds no usgdpold, so loading it fails.
        var catalog = new Catalog(Series("uscpiold", 2, "uscpi1"), Series("uscpi1", 0));
        var warnings = new Warnings();
        var suppressed = new SeriesListSuppressedDiscontinuedProperties();
        suppressed.Channels.Add(new SeriesListSuppressedDiscontinuedSeriesChannelProperties { ChannelId = "c", Name = "uscpiold" });

        var view = new DialogView();
        var dialog = new DiscontinuedEntityInformationViewModel(view, null, catalog, warnings, Resolver(catalog));
        dialog.Initialize(new[] { ("usgdpold", "usgdpold"), ("uscpiold", "uscpiold") }, suppressed);
        // OK runs without any option chosen for uscpiold.
        dialog.OkCommand.Execute(null);

        // The failed load is reported once, as a warning carrying the catalog's message, and
        // usgdpold is left out of Entities.
        Assert.Equal(new[] { "not found: usgdpold" }, warnings.Reported);
        Assert.Equal(new[] { "uscpiold" }, dialog.Entities.Select(e => e.Identifier));
        // Nothing was chosen, so Replacements is empty.
        Assert.Empty(dialog.Result.Replacements);
        Assert.False(dialog.Result.HideAllWarnings);
    }
}
