/*
 * Declares the settings objects the index builder analysis reads: per-channel inclusion, weight
 * and role flags on IndexBuilderChannelProperties, plus a separate tree of custom weights. In that
 * tree CustomWeightsProperties holds a list of CustomWeightDefinition entries, and each entry
 * pairs a start time with its own list of CustomChannelWeight items. Every settable property
 * except the ChannelId ones is stored through UpdateProperty from PropertyChangedBase. The
 * Manuscript attributes give each value a label and, for most, a default.
 */
using System;
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;
using ZallaRen.Common.Collections;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    public sealed class CustomChannelWeight : PropertyChangedBase
    {
        public CustomChannelWeight()
        {
            // Assigns a freshly generated id at construction; the setter stays public, so stored
            // data can replace it afterwards.
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        /// <summary>
        /// Starts at 0, the default for a double, until a value is assigned.
        /// </summary>
        private double m_weight;
        [ManuscriptProperty("The custom weight value", Default = null)]
        public double Weight
        {
            get { return m_weight; }
            set { UpdateProperty(ref m_weight, value); }
        }

        private string m_weightChannelId;
        [ManuscriptProperty("The weight channel id", Default = null)]
        public string WeightChannelId
        {
            get { return m_weightChannelId; }
            set { UpdateProperty(ref m_weightChannelId, value); }
        }
    }

    public class CustomWeightDefinition : PropertyChangedBase
    {

        public CustomWeightDefinition()
        {
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        private DateTime m_startTime; 
        [ManuscriptProperty("The weight start time")]
        public DateTime StartTime
        {
            get { return m_startTime; }
            set { UpdateProperty(ref m_startTime, value); }
        }

        /// <summary>
        /// Get-only and created once, so the same collection instance lives as long as the
        /// definition; entries are added and removed, never the collection replaced.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableItemCollection<CustomChannelWeight> CustomWeights { get; } =
            new ObservableItemCollection<CustomChannelWeight>();
    }

    public class CustomWeightsProperties : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<CustomWeightDefinition> CustomWeights { get; } =
            new ObservableCollection<CustomWeightDefinition>();
    }


    public class IndexBuilderChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Starts true, matching the declared default, so a new channel counts as included before
        /// any stored value is applied.
        /// </summary>
        private bool m_isIncluded = true;
        [ManuscriptProperty("Include in index", Default = true)]
        public bool IsIncluded
        {
            get { return m_isIncluded; }
            set { UpdateProperty(ref m_isIncluded, value); }
        }
        
        /// <summary>
        /// Starts at 1.0 to agree with the declared default of 1.
        /// </summary>
        private double m_weight = 1.0D;
        [ManuscriptProperty("Weight", Default = 1)]
        public double Weight
        {
            get { return m_weight; }
            set { UpdateProperty(ref m_weight, value); }
        }

        /// <summary>
        /// IsNumerator and IsDenominator are two independent flags; nothing in this class keeps
        /// both from being true at once.
        /// </summary>
        private bool m_isNumerator;
        [ManuscriptProperty("IsNumerator", Default = false)]
        public bool IsNumerator
        {
            get { return m_isNumerator; }
            set { UpdateProperty(ref m_isNumerator, value); }
        }

        
        private bool m_isDenominator;

        private string m_weightSeriesChannelId;

        [ManuscriptProperty("WeightSeriesChannelId")]
        public string WeightSeriesChannelId
        {
            get { return m_weightSeriesChannelId; }
            set { UpdateProperty(ref m_weightSeriesChannelId, value); }
        }


        [ManuscriptProperty("IsDenominator", Default = false)]
        public bool IsDenominator
        {
            get { return m_isDenominator; }
            set { UpdateProperty(ref m_isDenominator, value); }
        }
        
        private bool m_isYearly;
        [ManuscriptProperty("IsYearly", Default = false)]
        public bool IsYearly
        {
            get { return m_isYearly; }
            set { UpdateProperty(ref m_isYearly, value); }
        }

    }
}
