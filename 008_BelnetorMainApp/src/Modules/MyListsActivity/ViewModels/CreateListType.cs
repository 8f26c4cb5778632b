namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

/// <summary>
/// Describes the types of my list that can be created using the context menu
/// </summary>
public enum CreateListType 
{
    /// <summary>
    /// Create list by region
    /// </summary>
    ByRegion,
    /// <summary>
    /// Create regular list
    /// </summary>
    Plain,
    /// <summary>
    /// Create a list of a region of the parent
    /// </summary>
    OfRegion,
    /// <summary>
    /// Create a list that is a child of the parent
    /// </summary>
    Child
}
