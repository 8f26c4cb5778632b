/*
 * Holds one embedded macro argument as a source id and an identifier, keyed by a channel id.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListEmbeddedMacroArgument : PropertyChangedBase
    {
        private string m_sourceId;
        private string m_identifier;

        /// <summary>
        /// Leaves ChannelId, SourceId and Identifier null, for callers that assign them afterwards.
        /// </summary>
        public SeriesListEmbeddedMacroArgument()
        {
        }

        public SeriesListEmbeddedMacroArgument(string sourceId, string identifier)
        {
            // Only this constructor generates a channel id; the other two values are then set
            // through the properties.
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
            SourceId = sourceId;
            Identifier = identifier;
        }

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("The source id.")]
        public string SourceId
        {
            get { return m_sourceId; }
            set { UpdateProperty(ref m_sourceId, value); }
        }

        [ManuscriptProperty("The identifier.")]
        public string Identifier
        {
            get { return m_identifier; }
            set { UpdateProperty(ref m_identifier, value); }
        }
    }
}
