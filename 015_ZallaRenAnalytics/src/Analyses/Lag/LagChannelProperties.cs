/*
 * Holds the settings for the lag analysis: each channel carries a lag length and the unit it is
 * measured in, and the analysis-level LagProperties class declares no settings of its own.
 */
using ZallaRen.Utilities;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.Lag
{
    public class LagChannelProperties : ListChannelBase
    {
        private int m_length;
        private StandardLengthUnit m_unit;


        [ManuscriptProperty("Lag length", Default = 0)]
        public int Length
        {
            get { return m_length; }
            set { UpdateProperty(ref m_length, value); }
        }

        [ManuscriptProperty("Lag length unit", Default = StandardLengthUnit.Observation)]
        public StandardLengthUnit Unit
        {
            get { return m_unit; }
            set { UpdateProperty(ref m_unit, value); }
        }


    }

    public class LagProperties : PropertyChangedBase
    {
    }
}
