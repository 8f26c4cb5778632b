namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Collections.ObjectModel;

    using ZallaRen.Analytics.Document;
    using ZallaRen.Collections;

    /// <summary>
    /// Base class for binder item group properties
    /// </summary>
    public abstract class BinderItemGroupPropertiesBase : BinderItemPropertiesBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BinderItemGroupPropertiesBase"/> class.
        /// </summary>
        protected BinderItemGroupPropertiesBase()
        {
            // The collection is given this group as its parent, so items added to Channels are
            // tied to this group rather than to a plain list.
            this.Channels = new ParentChildObservableCollection<BinderItemGroupPropertiesBase, BinderItemPropertiesBase, BinderItemPropertiesBase>(this);
        }

        /// <summary>
        /// Gets the channels.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BinderItemPropertiesBase> Channels { get; }
    }
}
