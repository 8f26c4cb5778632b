/*
 * Adds a single GraphId string, null until set, to the channel properties inherited from
 * ChannelPropertiesBase, stored through UpdateProperty like the other setters.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.CommonProperties;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class GraphReferenceProperties : ChannelPropertiesBase
    {
        private string m_graphId;

        [ManuscriptProperty("Graph id")]
        public string GraphId
        {
            get { return m_graphId; }
            set { UpdateProperty(ref m_graphId, value); }
        }
    }
}
