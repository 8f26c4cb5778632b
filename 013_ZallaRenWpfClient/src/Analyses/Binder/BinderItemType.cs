/*
 * Three binder item kinds: Folder, Page and Presentation.
 */
namespace ZallaRen.WpfClient.Analyses.Binder
{
    public enum BinderItemType
    {
        Folder,
        Page,
        Presentation
    }
}
