/*
 * Binder group items own a get-only Channels collection of child binder items, built once in the
 * constructor with the group itself passed in as the owner.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public abstract class BinderItemGroupPropertiesBase : BinderItemPropertiesBase
    {
        protected BinderItemGroupPropertiesBase()
        {
            this.Channels = new ParentChildObservableCollection<BinderItemGroupPropertiesBase, BinderItemPropertiesBase, BinderItemPropertiesBase>(this);
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<BinderItemPropertiesBase> Channels { get; }
    }
}
