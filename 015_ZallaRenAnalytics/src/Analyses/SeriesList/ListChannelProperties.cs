/*
 * Describes one channel of a top-level list, identified by Key, with its description resolved
 * through a three-step fallback and an Index used for ordering. After MakeReadOnly is called,
 * every notification routed through OnPropertyChanged throws InvalidOperationException instead of
 * reaching listeners. KeyValue and KeyAttributeValue are plain auto-properties that raise no
 * notification, so the read-only flag does not affect them.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries.FormulaLanguage;
using System;
using System.ComponentModel;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class ListChannelProperties : ListChannelPropertiesBase, IOrderedChannelProperties, IListChannelProperties
    {
        private string m_key;
        private string m_keyDescription;
        private string m_defaultKeyDescription;
        private string m_keyError;
        /// <summary>
        /// Set only by MakeReadOnly and never cleared in this class.
        /// </summary>
        private bool m_isReadOnly = false;
        private int m_index;
        private string m_actualKeyDescription = null;

        [ManuscriptProperty("Key", Default = "")]
        public string Key
        {
            get
            {
                return m_key;
            }
            set
            {
                UpdateProperty(ref m_key, value);
            }
        }

        [ManuscriptProperty("Key description", Default = null)]
        public string KeyDescription
        {
            get
            {
                return m_keyDescription;
            }
            set
            {
                UpdateProperty(ref m_keyDescription, value);
            }
        }

        [ManuscriptProperty("Index", Default = int.MaxValue, PersistOnlyWhenOtherChanges = true)]
        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                UpdateProperty(ref m_index, value);
            }
        }

        [PresentationProperty]
        public string DefaultKeyDescription
        {
            get
            {
                return m_defaultKeyDescription;
            }
            set
            {
                UpdateProperty(ref m_defaultKeyDescription, value);
            }
        }

        [PresentationProperty]
        public override string KeyError
        {
            get
            {
                return m_keyError;
            }
            set
            {
                UpdateProperty(ref m_keyError, value);
            }
        }

        [PresentationProperty]
        public string ActualKeyDescription
        {
            get
            {
                // Example: with no explicit override, KeyDescription null and
                // DefaultKeyDescription "Total", this returns "Total". Setting KeyDescription to
                // "Sum" then yields "Sum", and an explicit ActualKeyDescription wins over both.
                return m_actualKeyDescription ?? KeyDescription ?? DefaultKeyDescription;
            }
            set
            {
                UpdateProperty(ref m_actualKeyDescription, value);
            }
        }

        public ListKeyValue KeyValue { get; set; }

        public DictionaryAttributeValue KeyAttributeValue { get; set; }

        internal void MakeReadOnly()
        {
            m_isReadOnly = true;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            // The check runs before base.OnPropertyChanged, so listeners never see a change raised
            // on a read-only instance.
            if (m_isReadOnly)
            {
                throw new InvalidOperationException("Cannot modify read only object.");
            }

            base.OnPropertyChanged(args);
        }
    }
}
