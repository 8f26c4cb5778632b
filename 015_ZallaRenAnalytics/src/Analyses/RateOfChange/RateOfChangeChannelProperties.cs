/*
 * Holds per-channel rate of change settings: method, mode, a length with its unit, and a force
 * flag. RateOfChangeProperties declares no analysis-level settings.
 */
using ZallaRen.Utilities;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.RateOfChange
{
    public class RateOfChangeChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Unit starts at Year and Length at 1, as their attributes declare; Method, Mode and Force
        /// start at their types' zero values.
        /// </summary>
        private RateOfChangeMethod m_method;
        private StandardLengthUnit m_unit = StandardLengthUnit.Year;
        private int m_length = 1;
        private bool m_force;
        private RateOfChangeMode m_mode;

        [ManuscriptProperty("Rate of change method", Default = RateOfChangeMethod.None)]
        public RateOfChangeMethod Method
        {
            get { return m_method; }
            set { UpdateProperty(ref m_method, value); }
        }

        [ManuscriptProperty("Rate of change unit", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit Unit
        {
            get { return m_unit; }
            set { UpdateProperty(ref m_unit, value); }
        }


        [ManuscriptProperty("Rate of change mode", Default = RateOfChangeMode.FixedPeriod)]
        public RateOfChangeMode Mode
        {
            get { return m_mode; }
            set { UpdateProperty(ref m_mode, value); }
        }

        /// <summary>
        /// With the initial values a channel holds Length 1 paired with Unit Year until either is
        /// assigned.
        /// </summary>
        [ManuscriptProperty("Rate of change length", Default = 1)]
        public int Length
        {
            get { return m_length; }
            set { UpdateProperty(ref m_length, value); }
        }

        [ManuscriptProperty("Force rate of change", Default = false)]
        public bool Force
        {
            get { return m_force; }
            set { UpdateProperty(ref m_force, value); }
        }
    }


    public class RateOfChangeProperties : PropertyChangedBase
    {

    }
}
