/*
 * Describes one channel of a child list as a thin layer over a parent ListChannelProperties. The
 * key value and key error are always read from Parent. The actual key description is also read
 * from Parent unless it is set locally.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries.FormulaLanguage;
using System;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class ChildListChannelProperties : ListChannelPropertiesBase, IListChannelProperties
    {
        private string m_actualKeyDescription = null;
        private ListChannelProperties m_parent;

        [PresentationProperty]
        public string ActualKeyDescription
        {
            get
            {
                // With no local value this reads Parent, so Parent must be assigned first; if it
                // is null, this line throws a NullReferenceException.
                return m_actualKeyDescription ?? (Parent.ActualKeyDescription);
            }
            set
            {
                UpdateProperty(ref m_actualKeyDescription, value);
            }
        }

        public ListChannelProperties Parent
        {
            get { return m_parent; }
            set
            {
                UpdateProperty(ref m_parent, value);
            }
        }

        /// <summary>
        /// Get the key value for the parent.
        /// </summary>
        public ListKeyValue KeyValue
        {
            get { return Parent.KeyValue; }
        }

        public override string KeyError
        {
            // Unlike ActualKeyDescription and KeyValue, this getter returns null instead of
            // throwing when no Parent is set.
            get { return Parent?.KeyError; }
            // The key error belongs to the parent channel, so a child rejects writes with
            // NotSupportedException.
            set { throw new NotSupportedException(); }
        }
    }
}
