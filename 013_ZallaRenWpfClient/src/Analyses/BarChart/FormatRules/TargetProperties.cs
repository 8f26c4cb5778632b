/*
 * Stores which column, group, graph and series source a format target refers to, plus an Include
 * flag, as manuscript properties. Only SourceSeriesId and Include go through the base
 * UpdateProperty; the three id properties are plain auto properties.
 */
using System.Xml.Serialization;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules {
    public class TargetProperties : ChannelPropertiesBase {
        [ManuscriptProperty("Column")]
        public string ColumnId { get; set; }

        [ManuscriptProperty("Group")]
        public string GroupId { get; set; }

        [ManuscriptProperty("Graph")]
        public string GraphId { get; set; }

        private string m_sourceSeriesId;
        [ManuscriptProperty("Series source")]
        public string SourceSeriesId {
            get => m_sourceSeriesId;
            set => UpdateProperty(ref m_sourceSeriesId, value);
        }

        private bool m_include;
        /// <summary>
        /// The declared default false matches the field's initial value.
        /// </summary>
        [ManuscriptProperty("Include", Default = false)]
        public bool Include {
            get => m_include;
            set => UpdateProperty(ref m_include, value);
        }
    }
}
