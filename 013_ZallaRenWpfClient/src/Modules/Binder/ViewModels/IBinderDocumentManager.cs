/*
 * Contract for adding a binder item to, and removing one from, the selected items.
 */
using ZallaRen.AnalyticsProperties.Analyses.Binder;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
    public interface IBinderDocumentManager
    {

        void AddSelectedItem(BinderItemPropertiesBase item);
        void RemoveSelectedItem(BinderItemPropertiesBase item);
    }
}
