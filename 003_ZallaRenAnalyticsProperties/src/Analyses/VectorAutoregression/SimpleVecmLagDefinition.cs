/*
 * Describes one channel as a lag in a simple error correction model: whether it is lagged and its
 * lag index. The constructor assigns a channel id, and both properties send writes through
 * UpdateProperty. The two CreateVariable entries list Boolean then Integer, which match the types
 * and order of IsLagged and Index.
 */
using System;
using ZallaRen.Common;
namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{

    [AnalysisIdentity(
        @"SimpleVecmLagDefinition",
        "Simple vecm lag definition",
        @"This class contains properties that identify a series as a lag in a vector error correction model",
        NamespaceResourceId = @"ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression.Documentation.SimpleVecmLagDefinition.xhtml",
        Version = "1.25.109.0")]
    [CreateVariable(0, VariableTypeEnum.Boolean, null)]
    [CreateVariable(1, VariableTypeEnum.Integer, null)]
    public sealed partial class SimpleVecmLagDefinition : ChannelIdPropertiesBase
    {
        public SimpleVecmLagDefinition()
        {
            // Each new instance gets its ChannelId from Manuscript.CreateChannelId rather than
            // starting empty.
            ChannelId = Manuscript.CreateChannelId();
        }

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
        /// <summary>
        /// Starts as true to agree with the attribute's Default, so change both together.
        /// </summary>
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
        /// Starts at -1, the same value the attribute declares as Default.
        /// </summary>
        private int m_index = -1;


    }
}
