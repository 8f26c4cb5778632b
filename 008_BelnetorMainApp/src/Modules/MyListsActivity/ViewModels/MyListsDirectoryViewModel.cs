namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using ZallaRen.Common;
  using ZallaRen.Common.Collections;
  using ZallaRen.Common.Extensions;
  using ZallaRen.FileStorage;
  using ZallaRen.WpfClient.ViewModels;

  /// <summary>
  ///   Represents a directory in the MyLists tree.
  /// </summary>
  public class MyListsDirectoryViewModel : TreeItemViewModel
  {
    /// <summary>
    ///   Gets the visible files.
    /// </summary>
    public MultipleChangeObservableCollection<MyListsFileItemViewModelBase> VisibleFiles { get; } = [];

    /// <summary>
    ///   Initializes a new instance of the <see cref="MyListsDirectoryViewModel"/> class.
    /// </summary>
    /// <param name="root">The root item.</param>
    /// <param name="name">The name.</param>
    /// <param name="path">The path.</param>
    /// <param name="children">The child lists.</param>
    /// <param name="files">The files.</param>
    public MyListsDirectoryViewModel(IDirectoryItem root, string name, Mri path, IReadOnlyCollection<MyListsDirectoryViewModel> children = null, ObservableCollection<MyListsFileItemViewModelBase> files = null)
      : base(children ?? Array.Empty<MyListsDirectoryViewModel>())
    {
      // Children default to an empty array and files to a new collection, so a directory built
      // without them is empty rather than null.
      Root = root;
      Name = name;
      Path = path;
      AllFiles = files ?? [];
    }

    /// <summary>
    /// Inserts a new child folder before the first sibling whose name sorts numerically after it,
    /// keeping the children ordered; otherwise it is appended. The path gets a trailing slash to
    /// mark it as a folder.
    /// </summary>
    public MyListsDirectoryViewModel CreateNewFolder(string name)
    {
      var newFolder = new MyListsDirectoryViewModel(Root, name, Path.Combine(name + "/"));

      var index = Children.IndexOf(x => x.NumericallyOrderableName.CompareTo(newFolder.NumericallyOrderableName) > 0);
      if (index != -1)
      {
        Children.Insert(index, newFolder);
        return newFolder;
      }

      Children.Add(newFolder);
      return newFolder;
    }

    /// <inheritdoc/>
    public override string Name { get; }

    /// <summary>
    ///   Gets the path.
    /// </summary>
    public Mri Path { get; }

    /// <summary>
    ///   Gets the root.
    /// </summary>
    public IDirectoryItem Root { get; }

    /// <summary>
    ///   Remove the file.
    /// </summary>
    /// <param name="file">The file.</param>
    public void RemoveFile(MyListsFileItemViewModel file)
    {
      // The file is removed from both the full and the visible collection, since they are held
      // separately.
      AllFiles.Remove(file);

      VisibleFiles.Remove(file);

      var parent = file.ParentFile;
      if (parent != null)
      {
        parent.ChildLists.Remove(file);

        // remove missing/local parents once there's no real child files
        if (!parent.ChildLists.Any() && parent is not MyListsFileItemViewModel)
          VisibleFiles.Remove(parent);
      }
    }

    /// <summary>
    ///   Gets the parent.
    /// </summary>
    public MyListsDirectoryViewModel LocalParent => (MyListsDirectoryViewModel)base.Parent;

    /// <summary>
    ///   Gets the root directory from this one.
    /// </summary>
    public MyListsDirectoryViewModel RootDirectory => this.Yield().SelectRecursive(d => d.LocalParent?.Yield()).WhereNotNull().LastOrDefault() ?? this;

    /// <summary>
    ///   Gets the children.
    /// </summary>
    public IReadOnlyList<MyListsDirectoryViewModel> LocalChildren => Children.Cast<MyListsDirectoryViewModel>().ToList();

    /// <summary>
    /// Every file in the directory, including ones not currently shown in VisibleFiles.
    /// </summary>
    public ObservableCollection<MyListsFileItemViewModelBase> AllFiles { get; }
  }
}
