/*
 * Wraps a parent list that cannot be accessed, so that its one child still has a node above it in
 * the tree.
 */
namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  using ZallaRen.Common;

  /// <summary>
  ///   An inaccessible parent file.
  /// </summary>
  public sealed class InaccessibleParentFile : MyListsFileItemViewModelBase
  {
    /// <summary>
    /// No sort name is passed, so sorting uses the suffixed name.
    /// </summary>
    public InaccessibleParentFile(string name, Mri path, MyListsFileItemViewModel child) : base(name + " [Inaccessible]", path)
    {
      ChildLists.Add(child);

      IsChild = false;

      CanCreateChildList = false;

      ValidParentInCreateNewDialog = false;

      CanBeAddedToDocument = false;
    }
  }
}
