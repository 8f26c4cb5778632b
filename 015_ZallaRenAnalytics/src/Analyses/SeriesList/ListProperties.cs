/*
 * Describes a top-level list: its key type, source, its own channels and any child lists nested
 * under it. The key type doubles as the attribute key. The family defaults to the list's Id, and
 * ChildListProperties instances read it through their Parent.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.FileStorage;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class ListProperties : ListPropertiesBase
    {
        private string m_keyType;
        private Mri m_source;
        private string m_sourceId;
        private string m_family;

        [ManuscriptProperty("KeyType", Default = null)]
        public string KeyType
        {
            get
            {
                return m_keyType;
            }
            set
            {
                UpdateProperty(ref m_keyType, value);
            }
        }

        [ManuscriptProperty("Source", Default = null)]
        public Mri Source
        {
            get { return m_source; }
            set { UpdateProperty(ref m_source, value); }
        }

        [ManuscriptProperty("SourceId", Default = null)]
        public string SourceId
        {
            get { return m_sourceId; }
            set { UpdateProperty(ref m_sourceId, value); }
        }

        public override string AttributeKey
        {
            get { return KeyType; }
        }

        public override string Family
        {
            get
            {
                // Example: with no family set and Id "L1", Family is "L1"; assigning null restores
                // that fallback.
                return m_family ?? Id;
            }
            set
            {
                // Assigned directly instead of through UpdateProperty, so no change notification
                // is raised from here.
                m_family = value;
            }
        }

        public override IEnumerable<IListChannelProperties> ListItems
        {
            get { return Channels; }
        }

        public override bool IsChildList
        {
            // Top-level lists report false, while ChildListProperties reports true.
            get { return false; }
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<ListChannelProperties> Channels { get; } = new ObservableCollection<ListChannelProperties>();

        /// <summary>
        /// Child lists are held here, and each child refers back through its own Parent property;
        /// this class does not set that back reference.
        /// </summary>
        [ManuscriptNestedProperty]
        public NestedItems<ChildListProperties> ChildLists { get; } = new NestedItems<ChildListProperties>();
    }
}
