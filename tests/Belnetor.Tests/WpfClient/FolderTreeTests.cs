/*
 * Checks the folder tree of the save dialogs through DirectoryViewModel over a small in-memory
 * folder tree. Expanding a node lists its subfolders and hides the recycle bin. Creating a folder
 * asks IFileSystemItemNameController, resolved from the container, for a name, and the new folder
 * appears once the children are reset. A second test writes channel settings to XML and reads them
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Unity;
using Xunit;
using ZallaRen.Common;
using ZallaRen.Common.Dtos;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The folder tree of the save dialogs (chart resources, published assets, documents) and the
/// channel choices that a data set keeps.
/// </summary>
public class FolderTreeTests
{
    /// <summary>
    /// Keeps its subfolders in a list that the test fills. Only the folder-tree members work; the
    /// file operations throw.
    /// </summary>
    private sealed class Folder(Mri path, bool isRecycleBin = false) : IDirectoryItem
    {
        public Folder(string path, bool isRecycleBin = false) : this(new Mri(path), isRecycleBin) { }

        public List<Folder> Folders { get; } = new();
        public Mri Path { get; } = path;
        public bool IsRecycleBin { get; } = isRecycleBin;
        public bool HasChildDirectories => Folders.Count > 0;

        /// <summary>
        /// Returns a copy of the list, so folders created later don't change a listing already
        /// handed out.
        /// </summary>
        public Task<IEnumerable<IDirectoryItem>> ListDirectories(CachePreference cachePreference) => Task.FromResult<IEnumerable<IDirectoryItem>>(Folders.ToList());

        public Task CreateDirectory(string name)
        {
            // The name gets a trailing slash, so the new path ends in / like the other folder
            // paths here.
            Folders.Add(new Folder(Path.Combine(name + "/")));
            return Task.CompletedTask;
        }

        public string Id => Path.ToString();
        public string RootDirectory => "";
        public string SeriesPrefix => "";
        public ShareLevel? ShareLevel => null;
        public DirectoryItemCapabilities Capabilities => DirectoryItemCapabilities.None;
        public bool IsFile => false;
        public string Description => "";
        public bool IsReadOnly => false;
        public bool AllowsPublish => true;
        public bool CanBeMovedToRecycleBin => false;
        public bool IsInRecycleBin => false;
        public Task<IEnumerable<IFileItem>> ListFiles(CachePreference cachePreference = default, CancellationToken token = default) => throw new NotSupportedException();
        public Task<IEnumerable<IFileItem>> ListFiles(bool skipThumbnails, CachePreference cachePreference, CancellationToken token) => throw new NotSupportedException();
        public Task<IReadOnlyList<ReferringFileItem>> ContainsReferencedDocuments(bool onlyExternalReferences) => throw new NotSupportedException();
        public Task Delete(CancellationToken token) => throw new NotSupportedException();
        public Task MoveToRecycleBin(CancellationToken token) => throw new NotSupportedException();
        public Task Rename(string name, CancellationToken token) => throw new NotSupportedException();
    }

    /// <summary>
    /// Returns whatever Answer holds and records the names passed in as the folder's current names.
    /// </summary>
    private sealed class NamePrompt : IFileSystemItemNameController
    {
        public string Answer { get; set; }
        public HashSet<string> OfferedNames { get; private set; }

        public string GetName(string currentName, string nameType, string helpTopic, HashSet<string> currentFolderNames = null)
        {
            OfferedNames = currentFolderNames;
            return Answer;
        }
    }

    [Fact]
    public async Task AFolderListsItsSubfoldersWhenExpandedAndCreatesTheOneNamedInThePrompt()
    {
        var root = new Folder("quanovel://filestore/private/");
        var reports = new Folder("quanovel://filestore/private/Reports/");
        root.Folders.Add(reports);
        root.Folders.Add(new Folder("quanovel://filestore/private/Recycle%20bin/", isRecycleBin: true));
        var prompt = new NamePrompt();
        var container = new UnityContainer();
        container.RegisterInstance<IFileSystemItemNameController>(prompt);

        // The adapter lets the view model resolve the name prompt registered above.
        var tree = new DirectoryViewModel(CachePreference.DownloadIfExpired, null, true, new UnityContainerAdapter(container), root, null);
        // Expanding starts the loading of children. Since ListDirectories completes at once, one
        // yield is enough for the loaded children to be there.
        tree.IsExpanded = true;
        await Task.Yield();

        // The recycle bin is left out, so Reports is the only child.
        var child = Assert.IsType<DirectoryViewModel>(Assert.Single(tree.Children));
        Assert.Equal("Reports", child.Name);
        Assert.Same(tree, child.Parent);
        // A subfolder can be deleted but the root of the tree cannot.
        Assert.True(child.CanDelete);
        Assert.False(tree.CanDelete);

        // A null answer means the prompt was declined. CreateNewFolderWithPrompt returns null
        // instead of a task and creates nothing, so the root keeps its two folders.
        prompt.Answer = null;
        Assert.Null(tree.CreateNewFolderWithPrompt());
        Assert.Equal(2, root.Folders.Count);

        prompt.Answer = "Charts";
        // The task yields the name used. ResetChildren reloads the children so the new folder
        // shows.
        var name = await tree.CreateNewFolderWithPrompt();
        await tree.ResetChildren();

        // The prompt was given the names already in the folder.
        Assert.Contains("Reports", prompt.OfferedNames);
        // Children keep the order of the listing, so Charts, created last, follows Reports, and
        // the recycle bin stays hidden.
        Assert.Equal(new[] { "Reports", "Charts" }, tree.Children.Select(c => c.Name));
        Assert.Same(tree, tree.Children.Single(c => c.Name == name).Parent);
    }

    [Fact]
    public void ADataSetKeepsItsChannelChoicesInItsXml()
    {
        // Each SaveToXml call adds one Channel element under this parent.
        var channels = new XElement("Channels");
        new ChannelSetting("c1", false, 3, false).SaveToXml(channels);
        new ChannelSetting("r0", true).SaveToXml(channels);

        var loaded = channels.Elements("Channel").Select(e =>
        {
            var setting = new ChannelSetting();
            setting.LoadFromXml(e);
            return setting;
        }).ToList();

        // The tuples are Id, IsIncluded, ScaleFactor and IsBlank. r0 was saved with only an id and
        // a flag, so it reads back with scale 0 and not blank.
        Assert.Equal(new[] { ("c1", false, 3, false), ("r0", true, 0, false) }, loaded.Select(c => (c.Id, c.IsIncluded, c.ScaleFactor, c.IsBlank)));
    }
}
