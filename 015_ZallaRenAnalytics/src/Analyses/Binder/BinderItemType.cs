/*
 * Kind of binder entry: folder, page or presentation; Folder is zero.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    public enum BinderItemType
    {
        Folder = 0,
        Page = 1,
        Presentation = 2
    }
}
