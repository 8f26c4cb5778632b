/*
 * Checks FileStoreViewModel.ResolveSavePath. It joins a folder's path with a trimmed name and the
 * document extension. It returns null and sets ErrorMessage when the folder is missing, read-only
 * or a recycle bin, or when the name is blank. A dialog built from a view alone is enough, because
 * only the folder's path and flags are consulted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// Saving a document to the file store: the save dialog makes the path from the chosen folder and
/// the name, and refuses folders that can't be written and names that can't be stored.
/// </summary>
public class FileStoreSaveTests
{
    /// <summary>
    /// Close(bool) only records the result; the other view members do nothing.
    /// </summary>
    private sealed class View : IFileStoreView
    {
        public FileStoreViewModel Model { get; set; } = null!;
        public bool? DialogResult { get; set; }
        public event CancelEventHandler? Closing { add { } remove { } }
        public event EventHandler? Closed { add { } remove { } }
        public void Close(bool result) => DialogResult = result;
        public void Close() { }
        public void HideDialog() { }
        public void UnhideDialog() { }
    }

    /// <summary>
    /// Only the path and the read-only and recycle-bin flags vary per test. Every file or directory
    /// operation throws, so ResolveSavePath has to decide from these properties alone.
    /// </summary>
    private sealed class Folder(string path, bool isReadOnly = false, bool isRecycleBin = false) : IDirectoryItem
    {
        public Mri Path { get; } = new(path);
        public bool IsReadOnly => isReadOnly;
        public bool IsRecycleBin => isRecycleBin;
        public bool IsFile => false;
        public string Description => Path.ToString();
        public bool AllowsPublish => false;
        public bool CanBeMovedToRecycleBin => false;
        public bool IsInRecycleBin => false;
        public bool HasChildDirectories => false;
        public string Id => Path.ToString();
        public string RootDirectory => Path.ToString();
        public string SeriesPrefix => null!;
        public ShareLevel? ShareLevel => null;
        public DirectoryItemCapabilities Capabilities => default;
        public Task Delete(CancellationToken token) => throw new NotSupportedException();
        public Task MoveToRecycleBin(CancellationToken token) => throw new NotSupportedException();
        public Task Rename(string name, CancellationToken token) => throw new NotSupportedException();
        public Task<IEnumerable<IFileItem>> ListFiles(CachePreference cachePreference = default, CancellationToken token = default) => throw new NotSupportedException();
        public Task<IEnumerable<IFileItem>> ListFiles(bool skipThumbnails, CachePreference cachePreference, CancellationToken token) => throw new NotSupportedException();
        public Task<IEnumerable<IDirectoryItem>> ListDirectories(CachePreference cachePreference) => throw new NotSupportedException();
        public Task CreateDirectory(string name) => throw new NotSupportedException();
        public Task<IReadOnlyList<ReferringFileItem>> ContainsReferencedDocuments(bool onlyExternalReferences) => throw new NotSupportedException();
    }

    /// <summary>
    /// Every service except the view is null; ResolveSavePath never reaches them in these tests.
    /// </summary>
    private static FileStoreViewModel Dialog() => new(new View(), null!, null!, null!, null!, null!);

    [Fact]
    public void TheDocumentIsSavedUnderTheNameInTheChosenFolderWithTheDocumentExtension()
    {
        var dialog = Dialog();
        var folder = new Folder("quanovel://remoteprivatefilestore/private/filestore/");

        // The name " GDP outlook " is trimmed to "GDP outlook", given ".mbnd" and put under the
        // folder path. The space is kept inside the file name.
        Assert.Equal(new Mri("quanovel://remoteprivatefilestore/private/filestore/GDP outlook.mbnd"),
            dialog.ResolveSavePath(folder, " GDP outlook ", ".mbnd"));
        // A name that already ends with the extension in another case gets no second extension and
        // keeps its own case, so "Rates.MBND" stays as it is.
        Assert.Equal("Rates.MBND", dialog.ResolveSavePath(folder, "Rates.MBND", ".mbnd")!.FileName);
        // A successful resolve leaves no error message.
        Assert.Null(dialog.ErrorMessage);
    }

    [Fact]
    public void AFolderThatCantBeWrittenOrANameThatCantBeStoredGivesNoPathAndSaysWhy()
    {
        var dialog = Dialog();

        // A read-only folder gives no path and sets an error message.
        Assert.Null(dialog.ResolveSavePath(new Folder("quanovel://quanovelfilestore/quanovel/filestore/", isReadOnly: true), "A", ".mbnd"));
        Assert.NotNull(dialog.ErrorMessage);
        // A recycle bin, or no folder at all, also gives no path.
        Assert.Null(dialog.ResolveSavePath(new Folder("quanovel://remoteprivatefilestore/private/recyclebin/", isRecycleBin: true), "A", ".mbnd"));
        Assert.Null(dialog.ResolveSavePath(null, "A", ".mbnd"));
        // A name of only spaces counts as missing. The message checked after it shows each failed
        // call sets ErrorMessage again.
        Assert.Null(dialog.ResolveSavePath(new Folder("quanovel://remoteprivatefilestore/private/filestore/"), "  ", ".mbnd"));
        Assert.Equal("A name is required", dialog.ErrorMessage);
    }
}
