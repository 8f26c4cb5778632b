using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity.Actions;
using Belnetor.MainApp.Modules.StartPageActivity;
using Belnetor.Tests.Communication;
using Prism.Events;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// Links that name an action (quanovel://browse/node, quanovel://login), as the activity manager
/// offers every link to each activity: an activity opens those that name a link action that its
/// module registered in the activity's container.
/// </summary>
public sealed class ActionLinkTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public ActionLinkTests(DataServerFixture server) => m_server = server;

    /// <summary>
    /// An activity on the module's container (the program's activities need WPF to be built).
    /// </summary>
    private sealed class LinkActivity(IResolver resolver) : ActivityBase(resolver, "Analytics")
    {
        public override object CreateMenu() => null;
        public override object CreateToolBar() => null;
    }

    [Fact]
    public async Task An_activity_opens_the_links_that_name_its_actions()
    {
        var module = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User(m_server.Url)).CreateChildContainer();
        module.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
        module.RegisterInstance<IEventAggregator>(new EventAggregator());
        module.RegisterFactory<IActivityManager>(_ => null);
        // The errors reported (of any kind), each as its text and its exception's message.
        var messages = new List<string>();
        Func<object[], object> record = args => { messages.Add(string.Join(": ", args.OfType<string>().Concat(args.OfType<Exception>().Select(e => e.Message)))); return null; };
        var errors = MyListsTests.Fake.Of<IErrorSink>(new() { ["ReportUserError"] = record, ["ReportError"] = record, ["ReportWarning"] = record, ["ReportInfo"] = record });
        module.RegisterInstance(errors);
        module.RegisterSingleton<IActivity, LinkActivity>();
        // As the analytics and the start page activities' modules register them.
        module.RegisterType<IMriAction, BrowseToLocationMriAction>("browse");
        module.RegisterType<IMriAction, OpenLoginAction>("login");
        Mri browse = new("quanovel://browse/nosuchnode"), login = new("quanovel://login"), search = new("quanovel://search/gdp");

        var opened = await module.Resolve<IActivity>().OpenActionLinks([browse, login, search, new Mri("quanovel://remoteprivatefilestore/private/filestore/gdp.mbnd")]);

        Assert.Equal([browse, login], opened);
        // The browse action asked the server for the node's place in the tree.
        Assert.Equal(["Unable to retrieve location for link: No tree node nosuchnode"], messages);
        Assert.Contains(module.Resolve<IUsageCounterContainer>().Counters, c => c.EndsWith("StartPageActivity.LoginAction"));
    }
}
