/*
 * Base settings for a channel that can be shown as a list; the attribute on each property decides
 * whether PropertyChangeListener reports its changes.
 */
namespace ZallaRen.Analytics.Analyses
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class ListChannelBase : PropertyChangedBase
    {
        private string m_listId;

        private bool m_isList;

        private string m_sortString;

        private bool m_isCustom;

        private bool m_isExpanded;

        /// <summary>
        /// Presentation properties carry no Manuscript attribute, so PropertyChangeListener does
        /// not watch ListId, IsList or SortString.
        /// </summary>
        [PresentationProperty]
        public string ListId
        {
            get => this.m_listId;
            set => this.UpdateProperty(ref this.m_listId, value);
        }

        [PresentationProperty]
        public bool IsList
        {
            get => this.m_isList;
            set => this.UpdateProperty(ref this.m_isList, value);
        }

        [PresentationProperty]
        public string SortString
        {
            get => this.m_sortString;
            set => this.UpdateProperty(ref this.m_sortString, value);
        }

        /// <summary>
        /// IsCustom and IsExpanded are Manuscript properties, so the listener reports their
        /// changes; both default to false.
        /// </summary>
        [ManuscriptProperty("Is custom", Default = false)]
        public bool IsCustom
        {
            get => this.m_isCustom;
            set => this.UpdateProperty(ref this.m_isCustom, value);
        }

        [ManuscriptProperty("Is expanded", Default = false)]
        public bool IsExpanded
        {
            get => this.m_isExpanded;
            set => this.UpdateProperty(ref this.m_isExpanded, value);
        }

        /// <summary>
        /// Starts true and only derived classes can change it; as a plain auto-property with no
        /// attribute it does not go through UpdateProperty and is not watched.
        /// </summary>
        public bool LoadPropertiesFromList { get; protected set; } = true;
    }
}
