/*
 * Base for every binder item: it stores an item type, a name and a parent group, each set through
 * UpdateProperty, and leaves Accept to subclasses for visitor dispatch.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Common.Collections;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public abstract class BinderItemPropertiesBase : OrderedChannelPropertiesBase, IChild<BinderItemGroupPropertiesBase>
    {
        private BinderItemType m_itemType;
        private string m_name;
        private BinderItemGroupPropertiesBase m_parent;

        [ManuscriptProperty("The item type")]
        public BinderItemType ItemType
        {
            set { this.UpdateProperty(ref m_itemType, value, nameof(ItemType)); }
            get { return m_itemType; }
        }

        [ManuscriptProperty("The name")]
        public string Name
        {
            set { this.UpdateProperty(ref m_name, value, nameof(Name)); }
            get { return m_name; }
        }

        /// <summary>
        /// Unlike ItemType and Name, Parent has no ManuscriptProperty attribute; it points to the
        /// owning group, the type named in the IChild interface.
        /// </summary>
        public BinderItemGroupPropertiesBase Parent
        {
            set { this.UpdateProperty(ref m_parent, value, nameof(Parent)); }
            get { return m_parent; }
        }

        protected BinderItemPropertiesBase()
        {
        }

        /// <summary>
        /// Abstract, so each concrete item type supplies its own dispatch to the visitor.
        /// </summary>
        public abstract void Accept(ItemPropertiesVisitor visitor);
    }
}
