/*
 * Holds one binder item's settings: an item type, a name and the owning group, each kept in a
 * backing field and written through UpdateProperty. ItemType and Name carry ManuscriptProperty, so
 * ApplyTo copies them and the load step fills them from the store. Parent has no such attribute,
 * so neither step touches it. m_name starts as string.Empty to match the declared Default of "".
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    /// <summary>
    /// Properties for a Binder item.
    /// </summary>
    public abstract partial class BinderItemPropertiesBase : OrderedChannelPropertiesBase, IChild<BinderItemGroupPropertiesBase>
    {
        // the name of the channel
        private string m_name = string.Empty;

        /// <summary>
        /// The item type.
        /// </summary>
        [ManuscriptProperty("The item type")]
        public BinderItemType ItemType
        {
            get => m_itemType;
            set => UpdateProperty(ref m_itemType, value);
        }
        /// <summary>
        /// The name.
        /// </summary>
        [ManuscriptProperty("The name", Default = "")]
        public string Name
        {
            get => m_name;
            set => UpdateProperty(ref m_name, value);
        }

        public BinderItemGroupPropertiesBase Parent
        {
            get => m_parent;
            set => UpdateProperty(ref m_parent, value);
        }
        private BinderItemType m_itemType;
        private BinderItemGroupPropertiesBase m_parent;

        protected BinderItemPropertiesBase()
        {
        }

        /// <summary>
        /// Every concrete item type must supply this, because the base class gives no
        /// implementation.
        /// </summary>
        public abstract void Accept(ItemPropertiesVisitor visitor);
    
    }
}
