/*
 * Kinds of list creation: by region, plain, of region, or child.
 */
namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
    public enum CreateListType
    {
        ByRegion,
        Plain,
        OfRegion,
        Child
    }
}
