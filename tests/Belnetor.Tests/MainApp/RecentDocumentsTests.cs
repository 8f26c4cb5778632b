using System.Collections.Specialized;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels;
using Belnetor.ComApi;
using Belnetor.Tests.Communication;
using Prism.Events;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The recent and pinned documents and the recent templates, kept in the user's file store on the
/// server as the client bootstrapper registers them, on a fresh profile.
/// </summary>
public sealed class RecentDocumentsTests : IClassFixture<DataServerFixture>
{
    private static readonly Mri Gdp = new("quanovel://remoteprivatefilestore/private/filestore/gdp.mbnd");
    private static readonly Mri Cpi = new("quanovel://remoteprivatefilestore/private/filestore/cpi.mbnd");
    private readonly DataServerFixture m_server;

    public RecentDocumentsTests(DataServerFixture server) => m_server = server;

    /// <summary>
    /// One computer of the user: ClientBootstrapper's and the main application's registrations.
    /// </summary>
    internal static IUnityContainer Client(DataServerFixture server)
    {
        var container = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User(server.Url));
        container.RegisterInstance<IEventAggregator>(new EventAggregator());
        var centralSettingsSource = container.Resolve<ServerSettingsSource>();
        centralSettingsSource.Configure("/private/filestore/documents.config");
        container.RegisterType<ICentrallyStoredDocumentSettings, CentrallyStoredDocumentSettings>(new ContainerControlledLifetimeManager(),
            new PartialInjectionConstructor(SettingsMetadata.For(typeof(CentrallyStoredDocumentSettings)), centralSettingsSource));
        container.RegisterSingleton<IMruDocumentManager, MruDocumentManager>();
        container.RegisterRegistrySettings<IActivityManagerState, ActivityManagerSettings>(new ContainerControlledLifetimeManager(), false,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "ActivityManager"));
        return container;
    }

    /// <summary>
    /// The settings that another computer loads once the saves of the changes are through.
    /// </summary>
    internal static async Task<ICentrallyStoredDocumentSettings> LoadedElsewhere(DataServerFixture server, Func<ICentrallyStoredDocumentSettings, bool> saved)
    {
        for (var attempt = 0; ; attempt++)
        {
            var settings = Client(server).Resolve<ICentrallyStoredDocumentSettings>();
            if (saved(settings) || attempt == 50)
                return settings;
            await Task.Delay(100);
        }
    }

    [Fact]
    public async Task Recent_and_pinned_documents_and_a_recent_template_are_loaded_again_from_the_file_store()
    {
        // Another computer whose settings and templates menu were made before anything was stored.
        var elsewhere = Client(m_server);
        var elsewhereForeground = new SynchronizedForeground();
        elsewhere.RegisterInstance<IForeground>(elsewhereForeground);
        var elsewhereSettings = elsewhere.Resolve<ICentrallyStoredDocumentSettings>();
        var elsewhereTemplates = elsewhere.Resolve<MyTemplatesMainMenuViewModel.MostRecentlyUsedTemplatesService>();
        var toldOnForeground = new List<bool>();
        ((INotifyCollectionChanged)elsewhereSettings.RecentlyUsedTemplates).CollectionChanged += (_, _) => toldOnForeground.Add(elsewhereForeground.CheckAccess());

        var client = Client(m_server);
        var manager = client.Resolve<IMruDocumentManager>();
        var settings = client.Resolve<ICentrallyStoredDocumentSettings>();
        Assert.Empty(settings.RecentlyUsedFiles);

        // RecentFiles follows its items through WPF's PropertyChangedEventManager, which the test
        // host lacks: the manager stores the documents, then stops where it would show them.
        try
        {
            manager.AddToRecentlyUsedFiles([Gdp, Cpi]);
        }
        catch (FileNotFoundException)
        {
        }
        // As the manager stores a document pinned in RecentFiles, and MyTemplateActivity a template
        // that it opened, which the templates menu shows.
        settings.PinnedFiles.Add(Gdp, DateTime.UtcNow);
        var foreground = new SynchronizedForeground();
        client.RegisterInstance<IForeground>(foreground);
        var templates = client.Resolve<MyTemplatesMainMenuViewModel.MostRecentlyUsedTemplatesService>();
        var template = new Mri("quanovel://remoteprivatefilestore/private/filestore/Templates/quarterly.mbtpl");
        await foreground.BeginInvoke(new Action(() => settings.RecentlyUsedTemplates[template] = DateTime.UtcNow), ForegroundPriority.Normal);
        Assert.Equal([template], templates.RecentTemplates.Select(t => t.Value));
        Assert.Same(settings.RecentlyUsedFiles, settings.RecentlyUsedFiles);

        var loaded = await LoadedElsewhere(m_server, s => s.PinnedFiles.Count == 1 && s.RecentlyUsedTemplates.Count == 1);
        Assert.Equal([Cpi, Gdp], loaded.RecentlyUsedFiles.OrderByDescending(f => f.Value).Select(f => f.Key));
        Assert.Equal(settings.RecentlyUsedFiles[Gdp], loaded.RecentlyUsedFiles[Gdp]);
        Assert.Equal([Gdp], loaded.PinnedFiles.Keys);
        Assert.Equal([template], loaded.RecentlyUsedTemplates.Keys);

        // The load that the manager starts on the UI thread refills the settings there, and the
        // templates menu made before it shows the stored template.
        await Task.Factory.StartNew(() => elsewhereSettings.Load(), CancellationToken.None, TaskCreationOptions.None, elsewhereForeground.TaskScheduler).Unwrap();
        Assert.Equal([template], elsewhereTemplates.RecentTemplates.Select(t => t.Value));
        Assert.Equal([true], toldOnForeground);
    }
}
