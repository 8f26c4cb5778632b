/*
 * Describes how one input channel takes part in a scalar analysis: whether it is included, whether
 * it is new, its position among the inputs and the label used for it in output. Each settable
 * value goes through the base class UpdateProperty on its backing field, and the Manuscript
 * attributes mark which values are persisted, with their declared defaults. Through
 * IPropertyDefault it reports a default only for Label, taken from DefaultLabel, so a label left
 * unset can fall back to that text.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using System;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public class ScalarChannelProperties : ListChannelBase, IPropertyDefault
    {
        private string m_label;

        private string m_defaultLabel;

        private int m_index;

        private bool m_isNew = true;

        private bool m_isIncluded = true;

        /// <summary>
        /// Every new instance starts with the inherited LoadPropertiesFromList flag set to false.
        /// </summary>
        public ScalarChannelProperties()
        {
            LoadPropertiesFromList = false;
        }

        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }

        [ManuscriptProperty("Include in scalar", Default = true)]
        public bool IsIncluded
        {
            get
            {
                return m_isIncluded;
            }

            set
            {
                UpdateProperty(ref m_isIncluded, value);
            }
        }

        [ManuscriptProperty("Series is new", Default = true)]
        public bool IsNew
        {
            get
            {
                return m_isNew;
            }

            set
            {
                UpdateProperty(ref m_isNew, value);
            }
        }

        [ManuscriptProperty("Index in collection of input channels", Default = -1)]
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

        [ManuscriptProperty("Custom label used for this channel in output")]
        public string Label
        {
            get
            {
                return m_label;
            }

            set
            {
                UpdateProperty(ref m_label, value);
            }
        }

        /// <summary>
        /// DefaultLabel has no Manuscript attribute; it serves only as the fallback value handed
        /// out for Label by GetDefaultValue below.
        /// </summary>
        public string DefaultLabel
        {
            get
            {
                return m_defaultLabel;
            }

            set
            {
                UpdateProperty(ref m_defaultLabel, value);
            }
        }

        [PresentationProperty]
        public MetaAttributeCollection MetaAttributes { get; set; }

        [PresentationProperty]
        public string SortDescription { get; set; }

        /// <summary>
        /// The name match is ordinal and case-sensitive, so "Label" returns true while "label" or
        /// any other name returns false, and GetDefaultValue then gives null for those names.
        /// </summary>
        bool IPropertyDefault.HasDefaultValue(string propertyName)
        {
            if (propertyName == "Label")
            {
                return true;
            }

            return false;
        }

        object IPropertyDefault.GetDefaultValue(string propertyName)
        {
            if (propertyName == "Label")
            {
                return DefaultLabel;
            }

            return null;
        }
    }
}
