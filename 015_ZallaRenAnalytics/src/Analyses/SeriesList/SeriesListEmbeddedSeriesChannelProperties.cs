/*
 * Holds one embedded series: the source id, primary name, optional revision, series data as a
 * string, its macro arguments and the loaded Series, which is presentation-only. Identifier is
 * built lazily from the primary name and revision.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListEmbeddedSeriesChannelProperties : PropertyChangedBase
    {
        private string m_sourceId;
        private string m_primaryName;
        private Revision? m_revision;
        private string m_seriesData;
        /// <summary>
        /// Cache behind Identifier, which stays null until Identifier is first read.
        /// </summary>
        private ItemIdentifier m_identifier;
        private Series m_series;

        [ManuscriptChannelIdProperty]
        public string ChannelId
        {
            get;
            set;
        }

        [ManuscriptProperty("The source id.")]
        public string SourceId
        {
            get { return m_sourceId; }
            set { UpdateProperty(ref m_sourceId, value); }
        }

        [ManuscriptProperty("The primary name.")]
        public string PrimaryName
        {
            get { return m_primaryName; }
            set { UpdateProperty(ref m_primaryName, value); }
        }

        [ManuscriptProperty("The revision.")]
        public Revision? Revision
        {
            get { return m_revision; }
            set { UpdateProperty(ref m_revision, value); }
        }

        [ManuscriptProperty("The series data.")]
        public string SeriesData
        {
            get { return m_seriesData; }
            set { UpdateProperty(ref m_seriesData, value); }
        }

        [ManuscriptNestedProperty]
        public NestedItems<SeriesListEmbeddedMacroArgument> MacroArguments { get; } = new NestedItems<SeriesListEmbeddedMacroArgument>();

        public ItemIdentifier Identifier
        {
            // The first read fixes the identifier and uses the primary name for both name
            // arguments. For example, PrimaryName "X" with Revision null gives ItemIdentifier("X",
            // "X", null), and later changes to PrimaryName or Revision do not rebuild it.
            get { return m_identifier ?? (m_identifier = new ItemIdentifier(PrimaryName, PrimaryName, Revision)); }
        }

        [PresentationProperty]
        public Series Series
        {
            get { return m_series; }
            set { UpdateProperty(ref m_series, value); }
        }
    }
}
