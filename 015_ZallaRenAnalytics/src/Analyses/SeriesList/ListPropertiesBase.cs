/*
 * Provides the state shared by top-level and child lists: the persisted name, description and
 * region key, presentation-only texts and flags for errors and use, and an optional meta attribute
 * collection. Derived classes decide where the attribute key, family and items come from and
 * whether the list is a child. Most setters go through UpdateProperty, while Id, Meta and Dummy
 * are plain auto-properties.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public abstract class ListPropertiesBase : PropertyChangedBase, IListProperties
    {
        private string m_name;
        private string m_description;
        private string m_defaultDescription;
        private string m_nameError;
        private bool m_hasError;
        private bool m_inUse;
        private string m_toolTipError;
        private string m_fullName;
        private string m_regionKey;
        private string m_listType;

        [ManuscriptChannelIdProperty]
        public string Id { get; set; }

        [ManuscriptProperty("Name", Default = "")]
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                UpdateProperty(ref m_name, value);
            }
        }

        /// <summary>
        /// The stored description and DefaultDescription are separate, and this class makes no
        /// fallback between them.
        /// </summary>
        [ManuscriptProperty("Description", Default = null)]
        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                UpdateProperty(ref m_description, value);
            }
        }

        [ManuscriptProperty("RegionKey", Default = null)]
        public string RegionKey
        {
            get { return m_regionKey; }
            set { UpdateProperty(ref m_regionKey, value); }
        }

        [PresentationProperty]
        public string DefaultDescription
        {
            get
            {
                return m_defaultDescription;
            }
            set
            {
                UpdateProperty(ref m_defaultDescription, value);
            }
        }

        [PresentationProperty]
        public string NameError
        {
            get
            {
                return m_nameError;
            }
            set
            {
                UpdateProperty(ref m_nameError, value);
            }
        }

        /// <summary>
        /// Assigned from outside alongside NameError and ToolTipError; this class does not derive
        /// it from them.
        /// </summary>
        [PresentationProperty]
        public bool HasError
        {
            get
            {
                return m_hasError;
            }
            set
            {
                UpdateProperty(ref m_hasError, value);
            }
        }

        [PresentationProperty]
        public string ToolTipError
        {
            get
            {
                return m_toolTipError;
            }
            set
            {
                UpdateProperty(ref m_toolTipError, value);
            }
        }

        [PresentationProperty]
        public bool InUse
        {
            get
            {
                return m_inUse;
            }
            set
            {
                UpdateProperty(ref m_inUse, value);
            }
        }

        [PresentationProperty]
        public string ListType
        {
            get { return m_listType; }
            set { UpdateProperty(ref m_listType, value); }
        }

        /// <summary>
        /// Carries no manuscript or presentation attribute, unlike its neighbours, and raises no
        /// notification when replaced.
        /// </summary>
        public MetaAttributeCollection Meta { get; set; }

        [PresentationProperty]
        public string FullName
        {
            get { return m_fullName; }
            set { UpdateProperty(ref m_fullName, value); }
        }

        [ManuscriptProperty("Dummy variable to not remove an 'empty' list", Default = false)]
        public bool Dummy { get; set; } = true;

        /// <summary>
        /// Each derived list answers these four members differently: ListProperties from its own
        /// fields and channels, and ChildListProperties mostly from its parent.
        /// </summary>
        public abstract string AttributeKey { get; }
        public abstract string Family { get; set; }
        public abstract IEnumerable<IListChannelProperties> ListItems { get; }
        public abstract bool IsChildList { get; }
    }
}
