/*
 * Wraps a parent list that no longer exists, so that its one child still has a node above it in
 * the tree.
 */
namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  using ZallaRen.Common;

  /// <summary>
  ///   A missing parent file.
  /// </summary>
  public sealed class MissingParentFile : MyListsFileItemViewModelBase
  {
    /// <summary>
    /// No tooltip provider is passed, so ToolTip stays null.
    /// </summary>
    public MissingParentFile(string name, Mri path, MyListsFileItemViewModel child) : base(name + " [Missing]", path)
    {
      ChildLists.Add(child);

      IsChild = false;

      CanCreateChildList = false;

      ValidParentInCreateNewDialog = false;

      CanBeAddedToDocument = false;
    }
  }
}
