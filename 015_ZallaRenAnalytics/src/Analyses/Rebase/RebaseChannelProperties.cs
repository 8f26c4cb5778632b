/*
 * Holds rebase settings. Each channel carries a rebase method, a base value, an optional relative
 * channel id and a base point in time. RebaseProperties picks how missing input series are
 * handled, using Scalar2.MissingInputMode with Error as its declared default.
 */
using ZallaRen.Utilities;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Rebase;

namespace ZallaRen.Analytics.Analyses.Rebase
{
    public class RebaseChannelProperties : ListChannelBase
    {
        private RebaseMethod m_method;
        [ManuscriptProperty("Rebase method", Default = RebaseMethod.None)]
        public RebaseMethod Method
        {
            get { return m_method; }
            set { UpdateProperty(ref m_method, value); }
        }

        private double m_baseValue;
        [ManuscriptProperty("Base value", Default = 100)]
        public double BaseValue
        {
            get { return m_baseValue; }
            set { UpdateProperty(ref m_baseValue, value); }
        }


        /// <summary>
        /// Stored as a channel id string with no declared default, so it stays null until assigned.
        /// </summary>
        private string m_relativeChannel;
        [ManuscriptProperty("Relative channel")]
        public string RelativeChannel
        {
            get { return m_relativeChannel; }
            set { UpdateProperty(ref m_relativeChannel, value); }
        }
        
        /// <summary>
        /// Starts at PointInTime.Empty; the attribute declares an empty string as its default.
        /// </summary>
        private PointInTime m_basePointInTime = PointInTime.Empty;
        [ManuscriptProperty("Point in time for rebase", Default = "")]
        public PointInTime BasePointInTime
        {
            get { return m_basePointInTime; }
            set { UpdateProperty(ref m_basePointInTime, value); }
        }
       
    }
    
    public class RebaseProperties : PropertyChangedBase
    {
        /// <summary>
        /// Starts at the enum's zero value until a stored or chosen mode is assigned.
        /// </summary>
        private Scalar2.MissingInputMode m_selectedMissingInputMode;
        [ManuscriptProperty("The way we should handle missing series", Default = Scalar2.MissingInputMode.Error)]
        public Scalar2.MissingInputMode SelectedMissingInputMode
        {
            get { return m_selectedMissingInputMode; }
            set { UpdateProperty(ref m_selectedMissingInputMode, value); }
        }
    }
    
}
