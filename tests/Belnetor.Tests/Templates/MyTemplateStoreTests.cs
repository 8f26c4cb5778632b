/*
 * Runs the program against the test data server and follows one template file through the storage
 * repository as the program's modules use it. The template folder is the single templates
 * directory whose root is among the folders My templates selects for a new user, read from
 * registry settings in a child container. The file is written with template metadata naming its
 * group. It is then listed, offered by the template dialog under that group, read back with its
 * content and metadata, and moved to a new name that keeps the group.
 */
using System.Collections.Specialized;
using System.Text;
using Belnetor.MainApp.Modules.AnalyticsActivity.Actions;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels;
using Belnetor.Tests.Analytics;
using Belnetor.Tests.Communication;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.Tests.Templates;

/// <summary>
/// A template in the server's file store, as the program's storage keeps it: saved with its group
/// as MyTemplateDocument saves it, listed by My templates and offered by Analytics under that
/// group, opened, and moved.
/// </summary>
public sealed class MyTemplateStoreTests : IClassFixture<DataServerFixture>
{
    /// <summary>
    /// The fixture is shared by the class's tests, so they all reach the same server.
    /// </summary>
    private readonly DataServerFixture m_server;

    public MyTemplateStoreTests(DataServerFixture server) => m_server = server;

    [Fact]
    public async Task ATemplateSavedIsListedByMyTemplatesWithItsGroupOpensAndKeepsItsGroupAfterAMove()
    {
        using var program = new DocumentCalculationTests.Program(m_server.Url);
        program.Run();
        var storage = program.Container!.Resolve<IStorageRepository>();
        // The folders that My templates ticks for a new user (MyTemplatesStoreViewModel.Load).
        var module = program.Container.CreateChildContainer();
        SettingsUtilities.RegisterRegistrySettings<MyTemplatesActivitySettings>(module, new ContainerControlledLifetimeManager(), true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"MyTemplates\SelectedFolders"));
        var selected = module.Resolve<MyTemplatesActivitySettings>().SelectedRepositories;
        // Single fails unless exactly one template directory has a selected root.
        var folder = (await storage.ListDirectories(StorageGroup.Templates, CachePreference.DownloadIfOlder)).Single(d => selected.Contains(d.RootDirectory));
        var path = folder.Path.Combine("Growth" + WellKnownFileExtensions.QuanovelPresentation);
        var content = Encoding.UTF8.GetBytes("<Binder />");

        // As MyTemplateDocument.InternalSaveAs writes it.
        await storage.WriteFile(path, content, content.Length, new FileMetadata { TemplateFileMeta = new TemplateFileMeta("Transformations", "Growth") });

        // My templates (MyTemplatesStoreViewModel.ListFiles).
        async Task<TemplateFile> Listed() => (await folder.ListFiles(CachePreference.DownloadIfOlder))
            .Select(t => new TemplateFile(t.Title, t.Path, t.Metadata.TemplateFileMeta.Group)).Single();
        Assert.Equal(new TemplateFile("Growth", path, "Transformations"), await Listed());
        // Analytics' template dialog and action.
        var dialog = new SelectTemplateViewModel(storage, new ZallaRen.AnalyticsProperties.Services.ErrorSink());
        var listed = new TaskCompletionSource();
        // Subscribed before IsOpen is set so the first Add is not missed; TrySetResult returns
        // false after the first call, and the discard only keeps the lambda an expression.
        dialog.Templates.CollectionChanged += (_, e) => _ = e.Action == NotifyCollectionChangedAction.Add ? listed.TrySetResult() : false;
        dialog.IsOpen = true;
        // Opening the dialog starts the listing; the test fails with a timeout if no template
        // arrives within 30 seconds.
        await listed.Task.WaitAsync(TimeSpan.FromSeconds(30));
        var group = Assert.Single(dialog.Templates);
        Assert.Equal(("Transformations", path), (group.Name, Assert.Single(group.Templates).Path));
        // The command's group id is the group name in lower case.
        Assert.Equal("transformations", new CreateOrReplaceTemplateCommand(group.Templates[0], [], null, null, null, null, null, null).GroupId);
        // Opened (MyTemplateDocument.Open).
        using (var read = await storage.ReadFile(path, CachePreference.DownloadIfExpired, CancellationToken.None))
        {
            Assert.Equal("<Binder />", new StreamReader(read.Data).ReadToEnd());
        }
        Assert.Equal("Transformations", (await storage.LoadMetadata([path], CachePreference.DownloadIfExpired).First()).TemplateFileMeta.Group);

        var moved = folder.Path.Combine("Growth rates" + WellKnownFileExtensions.QuanovelPresentation);
        // Move keeps the file's metadata, which the last assertion checks at the new path.
        await storage.Move(path, moved, false, false, CachePreference.AvoidCache, CancellationToken.None);

        Assert.Equal(new TemplateFile("Growth rates", moved, "Transformations"), await Listed());
        Assert.Equal("Transformations", (await storage.LoadMetadata([moved], CachePreference.DownloadIfExpired).First()).TemplateFileMeta.Group);
    }
}
