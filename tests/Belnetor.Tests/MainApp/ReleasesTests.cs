/*
 * Tests the add and remove favorite actions that the releases activity's action source offers for
 * a selection of releases. The setup builds a settings repository holding
 * CalendarReleaseFilterSettings, an event aggregator whose ApplyFavoriteStatusEvent payloads are
 * collected, and a Unity container that the action source resolves its services from. The test
 * then checks whether each action is enabled, that adding skips a release already stored, and that
 * each execution publishes one payload naming every selected release.
 */
using Belnetor.MainApp.Activities;
using Prism.Events;
using Unity;
using Xunit;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.CalendarRelease;
using ReleasesActionSource = Belnetor.MainApp.Modules.ReleasesActivity.Actions.ActionSource;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The releases' favorite actions: offered by the first selected release, they store every
/// selected release in the calendar's favorites and tell the calendar.
/// </summary>
public sealed class ReleasesTests
{
    /// <summary>
    /// Builds the metadata of one release with only PrimName set; that name is what the favorites
    /// store and the payloads carry.
    /// </summary>
    private static MetaAttributeCollection Release(string name) =>
        new(new Dictionary<string, object> { ["PrimName"] = name });

    [Fact]
    public async Task AddingAndRemovingFavoritesKeepsEachReleaseOnce()
    {
        var settingsRepository = new SettingsRepository(null, NullLogger.Instance);
        settingsRepository.RegisterSetting<CalendarReleaseFilterSettings, CalendarReleaseFilterSettings>(null, [], null);
        var favorites = settingsRepository.Load<CalendarReleaseFilterSettings>().Result;
        // Jobs starts as a favorite. Adding gdp and jobs must therefore append only gdp, and
        // removing both must empty the list.
        favorites.Favorites.Add("jobs");
        var events = new EventAggregator();
        var applied = new List<ApplyFavoriteStatusPayload>();
        events.GetEvent<ApplyFavoriteStatusEvent>().Subscribe(applied.Add);
        var container = new UnityContainer();
        container.RegisterInstance<ILogger>(NullLogger.Instance);
        container.RegisterInstance<IUsageCounter>(new NullUsageCounter());
        container.RegisterInstance<ICalendarReleaseFilterSettings>(favorites);
        container.RegisterInstance<IEventAggregator>(events);
        // The activity manager and activity both resolve to null; the actions are found and
        // executed with them unset.
        container.RegisterFactory<IActivityManager>(_ => null);
        container.RegisterFactory<IActivity>(_ => null);
        IActionSource source = new ReleasesActionSource(new UnityContainerAdapter(container));

        var actions = (await source.FindActions(new[] { Release("gdp"), Release("jobs") }, null, CancellationToken.None)).ToList();
        var add = actions.Single(a => a.ActionText == "Add to favorites");
        var remove = actions.Single(a => a.ActionText == "Remove from favorites");
        // CanExecute follows the first release, gdp, which is not yet a favorite. So add is
        // enabled and remove disabled, even though jobs is already stored.
        Assert.True(add.CanExecute(ActionTarget.Current));
        Assert.False(remove.CanExecute(ActionTarget.Current));

        add.Execute(ActionTarget.Current);
        Assert.Equal(new[] { "jobs", "gdp" }, favorites.Favorites);
        Assert.True(remove.CanExecute(ActionTarget.Current));

        remove.Execute(ActionTarget.Current);
        Assert.Empty(favorites.Favorites);
        // Each execution publishes one payload with all selected names in selection order: true
        // for adding, false for removing.
        Assert.Equal(new[] { (true, "gdp,jobs"), (false, "gdp,jobs") }, applied.Select(p => (p.IsAdd, string.Join(",", p.PrimaryNames))));
    }
}
