/*
 * Describes a child list that owns its own channels but takes its attribute key and family from a
 * parent ListProperties. Both getters dereference Parent, so it must be assigned before they are
 * read. ListItems exposes Channels through the covariant IEnumerable interface, and IsChildList is
 * fixed at true.
 */
using ZallaRen.Analytics.Document;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class ChildListProperties : ListPropertiesBase
    {
        private ListProperties m_parent;

        public ListProperties Parent
        {
            get
            {
                return m_parent;
            }
            set
            {
                UpdateProperty(ref m_parent, value);
            }
        }

        public override string AttributeKey
        {
            get { return Parent.AttributeKey; }
        }

        public override string Family
        {
            get { return Parent.Family; }
            // The family is shared with the parent list, so setting it here throws
            // NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public override IEnumerable<IListChannelProperties> ListItems
        {
            get { return Channels; }
        }

        public override bool IsChildList
        {
            get { return true; }
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<ChildListChannelProperties> Channels { get; } = new ObservableCollection<ChildListChannelProperties>();
    }
}
