using ZallaRen.Common.Collections;
namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Collections;

    /// <summary>
    /// Binder item properties base class.
    /// </summary>
    public abstract class BinderItemPropertiesBase : OrderedChannelPropertiesBase, IChild<BinderItemGroupPropertiesBase>
    {
        /// <summary>
        /// Private binder item type.
        /// </summary>
        private BinderItemType m_itemType;

        /// <summary>
        /// The name.
        /// </summary>
        private string m_name;

        /// <summary>
        /// The parent.
        /// </summary>
        private BinderItemGroupPropertiesBase m_parent;

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public abstract void Accept(ItemPropertiesVisitor visitor);

        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        /// <value>The type of the item.</value>
        [ManuscriptProperty("The item type")]
        public BinderItemType ItemType
        {
            get
            {
                return this.m_itemType;
            }
            set
            {
                // Item type lets consumers tell item kinds apart; FolderProperties sets Folder in
                // its constructors.
                this.UpdateProperty(ref this.m_itemType, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of this instance.
        /// </summary>
        [ManuscriptProperty("The name")]
        public string Name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.UpdateProperty(ref this.m_name, value);
            }
        }

        /// <summary>
        /// Gets or sets the parent group to this instance.
        /// </summary>
        public BinderItemGroupPropertiesBase Parent
        {
            get
            {
                return this.m_parent;
            }
            set
            {
                // The parent is kept here and raised as a change like any other property; the
                // group's child collection is what ties items to it.
                this.UpdateProperty(ref this.m_parent, value);
            }
        }
    }
}
