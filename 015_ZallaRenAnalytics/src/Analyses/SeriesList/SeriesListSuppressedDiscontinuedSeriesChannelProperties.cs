/*
 * Holds one suppressed discontinued series entry: a channel id and the series name. The name
 * raises a change event through UpdateProperty, while the id is a plain auto-property with no
 * event.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListSuppressedDiscontinuedSeriesChannelProperties : PropertyChangedBase
    {
        private string m_name;

        /// <summary>
        /// Marks this entry's channel id for the manuscript machinery. Setting it raises no change
        /// event.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("The suppressed discontinued series name.")]
        public string Name
        {
            get => m_name;
            set => UpdateProperty(ref m_name, value);
        }
    }
}
