using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Belnetor.MainApp.Modules.MyListsActivity;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Xunit;
using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient;
using static Belnetor.Tests.MainApp.MyListsTests;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// Save as of My lists: the dialog opens on the list's folder with its name, which is taken until
/// the user types another, and the list is saved under the new name with its own extension.
/// </summary>
public sealed class SaveAsDialogTests
{
    /// <summary>
    /// Reads the model as the dialog's bindings do: the name's error on every change, and whether
    /// Save can run whenever the command says it may have changed.
    /// </summary>
    private sealed class BoundView : IDialogView<SaveAsDialogViewModel>
    {
        private SaveAsDialogViewModel m_model;
        public string NameError { get; private set; }
        public bool CanSave { get; private set; }
        public bool? DialogResult { get; set; }
        public event CancelEventHandler Closing { add { } remove { } }
        public event EventHandler Closed { add { } remove { } }
        public void Close(bool result) => DialogResult = result;

        public SaveAsDialogViewModel Model
        {
            get => m_model;
            set
            {
                m_model = value;
                value.PropertyChanged += (_, e) => NameError = value[nameof(value.NewName)];
                value.SaveCommand.CanExecuteChanged += (_, _) => CanSave = value.SaveCommand.CanExecute(null);
            }
        }
    }

    [Fact]
    public void SaveAsOfAListInTheLoadedTreeSavesItUnderTheNameTyped()
    {
        const string folder = "quanovel://server/client/lists/company/";
        var list = Fake.Of<IFileItem>(new()
        {
            ["Path"] = _ => new Mri(folder + "gdp.mbndl"),
            ["Description"] = _ => "gdp",
            ["Metadata"] = _ => new FileMetadata(),
        });
        var directory = Fake.Of<IDirectoryItem>(new()
        {
            ["Path"] = _ => new Mri(folder),
            ["Description"] = _ => "Company",
            ["Id"] = _ => "company",
            ["SeriesPrefix"] = _ => "c",
            ["ListFiles"] = _ => Task.FromResult<IEnumerable<IFileItem>>(new[] { list }),
        });
        var storage = Fake.Of<IStorageRepository>(new()
        {
            ["ListDirectories"] = args => Task.FromResult<IEnumerable<IDirectoryItem>>(
                (StorageGroup)args[0] == StorageGroup.Lists ? new[] { directory } : Array.Empty<IDirectoryItem>()),
        });
        var tree = new MyListsStorageViewModel(new MyListsRepository(storage, null, new MyListsLocalFolders()), null);
        Assert.NotNull(tree.SelectedRepository);
        var view = new BoundView();
        var dialog = new SaveAsDialogViewModel(view, tree);

        dialog.Initialize(new Mri(folder + "gdp.mbndl"));

        Assert.Equal("gdp", dialog.NewName);
        Assert.Equal("List with that name already exists.", view.NameError);
        Assert.False(view.CanSave);

        dialog.NewName = "gdpgrowth";

        Assert.Null(view.NameError);
        Assert.True(view.CanSave);
        Assert.Equal(new Mri(folder + "gdpgrowth.mbndl"), dialog.NewPath);
    }
}
