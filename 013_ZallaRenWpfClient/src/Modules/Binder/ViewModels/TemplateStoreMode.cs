/*
 * Tells a template store operation whether it opens or saves a template.
 */
namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
    public enum TemplateStoreMode
    {
        Open,
        Save
    }
}
