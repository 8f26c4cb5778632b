/*
 * Adds a single graph id string to the shared channel property base, stored through the inherited
 * UpdateProperty like every other property.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.TimeChart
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
