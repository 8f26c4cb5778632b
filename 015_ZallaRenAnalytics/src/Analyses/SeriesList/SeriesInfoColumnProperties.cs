/*
 * Holds one series-info column: a generated channel id, a name that starts as "{default}" and a
 * width that starts at 90.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeriesList

{
    public sealed class SeriesInfoColumnProperties : PropertyChangedBase
    {
        private string m_columnName = "{default}";
        private double m_width = 90;

        public SeriesInfoColumnProperties()
        {
            // Each new column gets an id from ManuscriptPropertiesBase at construction.
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("The column name", Default = "{default}")]
        public string ColumnName
        {
            get
            {
                return m_columnName;
            }
            set
            {
                UpdateProperty(ref m_columnName, value);
            }
        }

        [ManuscriptProperty("The column width", Default = 90.0)]
        public double Width
        {
            get
            {
                return m_width;
            }
            set
            {
                // Compares approximately instead of exactly, so a value that differs from the
                // current width only by floating-point noise is ignored. For example, setting 90
                // on a new column raises no Width notification.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_width))
                {
                    m_width = value;
                    OnPropertyChanged("Width");
                }
            }
        }
    }
}
