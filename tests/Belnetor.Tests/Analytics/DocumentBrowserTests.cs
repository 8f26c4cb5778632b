/*
 * Builds the document browser view model from fakes made with Fake.Of, each of which takes a map
 * from member name to a function of the call's arguments. The storage fake lists one "gdp/" folder
 * under the file-store root and an "overview.mbnd" document in any folder. Settings load and save
 * hand back what they were given. The activity records what it is asked to open in m_opened, and
 * the recent-documents manager returns m_recent, so a test can add entries before it builds the
 * browser. Tests then use OpenCommand, FolderIndex and the messenger, and check Items,
 * CurrentFolder and SelectedPath.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using CommunityToolkit.Mvvm.Messaging;
using Xunit;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.DocumentBrowser.ViewModels;
using ZallaRen.WpfClient.Utilities;
using Fake = Belnetor.Tests.MainApp.MyListsTests.Fake;

namespace Belnetor.Tests.Analytics;

/// <summary>
/// The Analytics activity's document browser as its module builds it: the main application's
/// default folders, the storage's folders and documents, and the activity that opens a document.
/// </summary>
public class DocumentBrowserTests
{
    /// <summary>
    /// The root folder of the file store. The fake storage returns a subfolder only when asked for
    /// this exact path, so "gdp/" has no subfolders of its own.
    /// </summary>
    private const string FileStore = "quanovel://quanovelfilestore/quanovel/filestore/";

    /// <summary>
    /// Filled by the fake activity's OpenFileLinks, so an empty list means no document was opened.
    /// </summary>
    private readonly List<Mri> m_opened = new();
    /// <summary>
    /// Returned as the manager's RecentFiles; entries added before NewBrowser show up in the recent
    /// folder.
    /// </summary>
    private readonly ObservableCollection<PinnableMri> m_recent = new();

    /// <summary>
    /// A fake item that only answers Path, which the browser displays through ToString.
    /// </summary>
    private static T Item<T>(string path) => Fake.Of<T>(new() { ["Path"] = _ => new Mri(path) });

    private DocumentBrowserViewModel NewBrowser()
    {
        var storage = Fake.Of<IStorageRepository>(new()
        {
            ["ListDirectories"] = args => Task.FromResult<IEnumerable<IDirectoryItem>>(
                ((Mri)args[0]).ToString() == FileStore ? new[] { Item<IDirectoryItem>(FileStore + "gdp/") } : Array.Empty<IDirectoryItem>()),
            ["ListFiles"] = args => Task.FromResult<IEnumerable<IFileItem>>(
                new[] { Item<IFileItem>(((Mri)args[0]).ToString() + "overview.mbnd") }),
        });
        var source = Fake.Of<ISettingsSource>(new()
        {
            ["Load"] = args => Task.FromResult((PropertyData)args[1]),
            ["Save"] = args => Task.FromResult((PropertyData)args[1]),
            ["IsReadOnly"] = _ => false,
        });
        var settings = new DocumentBrowserSettingsViewModel(ZallaRen.Common.Logging.NullLogger.Instance, Fake.Of<IErrorSink>(new()),
            new SettingsMetadata(typeof(DocumentBrowserSettingsViewModel)), source);
        var activity = Fake.Of<IActivity>(new()
        {
            ["OpenFileLinks"] = args =>
            {
                m_opened.AddRange((IReadOnlyCollection<Mri>)args[0]);
                // Records the links, then reports all of them as opened.
                return Task.FromResult((IReadOnlyCollection<Mri>)args[0]);
            },
        });
        // set_Model returns null because the fake answers the property setter like any other
        // member.
        return new DocumentBrowserViewModel(Fake.Of<IView<DocumentBrowserViewModel>>(new() { ["set_Model"] = _ => null }), storage,
            new MainAppDocumentBrowserDefaultFolders(), settings, new MruRootViewModel(Fake.Of<IMruDocumentManager>(new() { ["RecentFiles"] = _ => m_recent })),
            activity, Fake.Of<IErrorSink>(new()));
    }

    [Fact]
    public void AFolderShowsItsFoldersThenItsDocumentsAndADocumentOpensInTheActivity()
    {
        var browser = NewBrowser();

        // The browser starts at the file-store root, listing its folder before its document.
        Assert.Equal(new[] { FileStore + "gdp/", FileStore + "overview.mbnd" }, browser.Items.Select(i => i.ToString()));

        // Opening a folder navigates into it and lists its content; the activity is not called.
        browser.OpenCommand.Execute(browser.Items[0]);
        Assert.Equal(FileStore + "gdp/", browser.CurrentFolder!.ToString());
        Assert.Equal(new[] { FileStore + "gdp/overview.mbnd" }, browser.Items.Select(i => i.ToString()));
        Assert.Empty(m_opened);

        // Opening a document hands its link to the activity.
        browser.OpenCommand.Execute(browser.Items[0]);
        Assert.Equal(new[] { FileStore + "gdp/overview.mbnd" }, m_opened.Select(m => m.ToString()));
    }

    [Fact]
    public void TheRecentFolderShowsTheRecentDocumentsAndALocatedDocumentIsSelectedInItsFolder()
    {
        m_recent.Add(new PinnableMri(new Mri(FileStore + "gdp/overview.mbnd")));
        var browser = NewBrowser();

        // Index 2 of the main application's default folders is the list of recent documents, as
        // the next assertion shows.
        browser.FolderIndex = 2;
        Assert.Equal(new[] { FileStore + "gdp/overview.mbnd" }, browser.Items.Select(i => i.ToString()));

        // The locate event goes through the default WeakReferenceMessenger. The browser moves to
        // the document's parent folder and selects the document there.
        WeakReferenceMessenger.Default.Send(new DocumentBrowserLocateInTreeEvent(new Mri(FileStore + "gdp/overview.mbnd")));
        Assert.Equal(FileStore + "gdp/", browser.CurrentFolder!.ToString());
        Assert.Equal(FileStore + "gdp/overview.mbnd", browser.SelectedPath!.ToString());
        // The messenger holds its recipients weakly, so the browser is kept alive until after the
        // event has been handled.
        GC.KeepAlive(browser);
    }
}
