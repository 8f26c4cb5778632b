/*
 * Describes one channel as a lag in a vector autoregression: the channel it cross-lags, whether
 * the lag is variable, whether it is lagged, and its index. The four CreateVariable entries,
 * String, Boolean, Boolean and Integer, follow the same order and types as CrossChannelId,
 * IsVariableLag, IsLagged and Index.
 */
using System;
using ZallaRen.Common;
namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{

    [AnalysisIdentity(
        @"VectorAutoregressionLagDefinition",
        "Vector autoregression lag definition",
        @"This class contains properties that identify a series as a lag in a vector autoregression",
        NamespaceResourceId = @"ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression.Documentation.VectorAutoregressionLagDefinition.xhtml",
        Version = "1.25.109.0")]
    [CreateVariable(0, VariableTypeEnum.String, null)]
    [CreateVariable(1, VariableTypeEnum.Boolean, null)]
    [CreateVariable(2, VariableTypeEnum.Boolean, null)]
    [CreateVariable(3, VariableTypeEnum.Integer, null)]
    public sealed partial class VectorAutoregressionLagDefinition : ChannelIdPropertiesBase
    {
        public VectorAutoregressionLagDefinition()
        {
            // Each instance takes a fresh channel id from Manuscript.CreateChannelId, while
            // CrossChannelId is left null.
            ChannelId = Manuscript.CreateChannelId();
        }

        /// <summary>
        /// Channel Id for the cross lag channel.
        /// </summary>
        [ManuscriptProperty("Channel Id for the cross lag channel.")]
        public string CrossChannelId { get; set; }

        /// <summary>
        /// Is variable lag
        /// </summary>
        [ManuscriptProperty("Is variable lag", Default = false)]
        public bool IsVariableLag 
        { 
            get
            {
                return m_isVariableLag;
            }
            
            set
            {
                // CrossChannelId is a plain auto-property, but this setter passes the field by
                // reference to UpdateProperty.
                UpdateProperty(ref m_isVariableLag, value);
            }
        }
        /// <summary>
        /// Defaults to false, matching the attribute, while IsLagged below defaults to true.
        /// </summary>
        private bool m_isVariableLag = false;
        /// <summary>
        /// Is lagged
        /// </summary>
        [ManuscriptProperty("Is lagged", Default = true)]
        public bool IsLagged 
        { 
            get
            {
                return m_isLagged;
            }
            
            set
            {
                UpdateProperty(ref m_isLagged, value);
            }
        }
        private bool m_isLagged = true;
        /// <summary>
        /// The lag index
        /// </summary>
        [ManuscriptProperty("The lag index", Default = -1)]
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
        /// <summary>
        /// Starts at -1, the attribute's declared Default.
        /// </summary>
        private int m_index = -1;


    }
}
