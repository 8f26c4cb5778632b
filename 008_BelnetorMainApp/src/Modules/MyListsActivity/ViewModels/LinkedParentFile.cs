/*
 * Shows a parent list from another location under the location string passed in, with that list as
 * its one child. It copies the parent's primary name and list type, and only it of the parent
 * kinds allows child lists.
 */
namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  /// <summary>
  ///   A linked parent file.
  /// </summary>
  public sealed class LinkedParentFile : MyListsFileItemViewModelBase
  {
    readonly MyListsFileItemViewModel m_parent;

    /// <summary>
    /// When sortName is given, it replaces the location string for ordering.
    /// </summary>
    public LinkedParentFile(MyListsFileItemViewModel parent, string parentLocation, MyListsFileItemViewModel child, string sortName, MyListToolTipProvider toolTipProvider) : base(parentLocation, parent.Path, toolTipProvider, sortName)
    {
      m_parent = parent;

      ChildLists.Add(child);

      PrimaryName = m_parent.PrimaryName;

      IsChild = false;

      CanCreateChildList = true;

      ValidParentInCreateNewDialog = false;

      // The extension comes from the parent's path, so only .mbndl parents can be added to a
      // document.
      CanBeAddedToDocument = Path.FileExtension == ".mbndl";
    }

    /// <inheritdoc/>
    public override string ListType => m_parent.ListType;

    /// <inheritdoc/>
    public override string ListTypeDescription => m_parent.ListTypeDescription;
  }
}
