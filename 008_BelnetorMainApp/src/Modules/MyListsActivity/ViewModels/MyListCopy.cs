namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  using System;
  using ZallaRen.Common;

  /// <summary>
  ///   Serializable copy of MyListItem.
  /// </summary>
  [Serializable]
  public sealed class MyListCopy
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="MyListCopy"/> class.
    /// </summary>
    /// <param name="file">The file.</param>
    public MyListCopy(MyListsFileItemViewModel file)
    {
      // Snapshot of the file's fields taken at construction; later changes to the file item do not
      // reach this copy.
      Name = file.Name;
      Path = file.Path;
      // ParentPath comes from Parent, which is null for lists without a parent in their metadata.
      ParentPath = file.Parent;
      KeyType = file.KeyType;
      ListType = file.ListType;
    }

    /// <summary>
    ///   Gets the name.
    /// </summary>
    public string Name { get; }

    /// <summary>
    ///   Gets the path.
    /// </summary>
    public Mri Path { get; }

    /// <summary>
    ///   Gets the parent path.
    /// </summary>
    public Mri ParentPath { get; }

    /// <summary>
    ///   Gets the type of the key.
    /// </summary>
    public string KeyType { get; }

    /// <summary>
    ///   Gets the type of the list.
    /// </summary>
    public string ListType { get; }
  }
}
