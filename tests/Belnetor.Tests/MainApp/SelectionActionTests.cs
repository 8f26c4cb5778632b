using Belnetor.Tests.Communication;
using Prism.Events;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Communication.Entity;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.CalendarRelease;
using Belnetor.MainApp.Activities;
using ReleasesActionSource = Belnetor.MainApp.Modules.ReleasesActivity.Actions.ActionSource;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The actions for a selection, as the Actions bar and the panes ask for them: the selected
/// series' metadata comes from the server, and the action source that the container gives offers
/// actions for it that run.
/// </summary>
public sealed class SelectionActionTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public SelectionActionTests(DataServerFixture server) => m_server = server;

    [Fact]
    public async Task A_selected_series_gets_the_actions_for_its_metadata_and_they_run()
    {
        var container = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User(m_server.Url));
        var settingsRepository = container.Resolve<ISettingsRepository>();
        settingsRepository.RegisterSetting<CalendarReleaseFilterSettings, CalendarReleaseFilterSettings>(null, [], null);
        var favorites = settingsRepository.Load<CalendarReleaseFilterSettings>().Result;
        container.RegisterInstance<ICalendarReleaseFilterSettings>(favorites);
        container.RegisterInstance<IUsageCounter>(new NullUsageCounter());
        container.RegisterInstance<IEventAggregator>(new EventAggregator());
        container.RegisterFactory<IActivityManager>(_ => null);
        container.RegisterFactory<IActivity>(_ => null);
        // As the releases module registers its action source.
        container.RegisterType<IActionSource, ReleasesActionSource>();

        var actions = await SelectionAction.FindAsync(container.Resolve<IResolver>(),
            new EntitySelectedPayload([EntityIdentifier.TimeSeries("usgdp")]), CancellationToken.None);

        var add = actions.Single(a => a.ActionText == "Add to favorites");
        Assert.True(add.CanExecute(null));
        add.Execute(null);
        Assert.Equal(["usgdp"], favorites.Favorites);
    }
}
