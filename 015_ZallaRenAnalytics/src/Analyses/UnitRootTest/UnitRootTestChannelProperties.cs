/*
 * Per-channel settings for a unit root test, stored as manuscript properties on a list channel
 * entry. They cover the test method, the differential calculation method, the AdditionalMetric to
 * include in the equation, and a start and end lag.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
    public class UnitRootTestChannelProperties : ListChannelBase
    {
        private UnitRootTestMethod m_method;


        [ManuscriptProperty("Unit root test method", Default = UnitRootTestMethod.None)]
        public UnitRootTestMethod Method
        {
            get { return m_method; }
            set { UpdateProperty(ref m_method, value); }
        }

        private DifferentialCalculationMethod m_differentialMethod;


        [ManuscriptProperty("The differential calculation method",
            Default = DifferentialCalculationMethod.None)]
        public DifferentialCalculationMethod DifferentialMethod
        {
            get { return m_differentialMethod; }
            set { UpdateProperty(ref m_differentialMethod, value); }
        }

        private AdditionalMetric m_includeInEquation;

        [ManuscriptProperty("Deterministic variables", Default = AdditionalMetric.None)]
        public AdditionalMetric IncludeInEquation
        {
            get { return m_includeInEquation; }
            set { UpdateProperty(ref m_includeInEquation, value); }
        }

        /// <summary>
        /// StartLag and EndLag have independent setters that accept any int. Nothing here keeps the
        /// start at or below the end, so StartLag = 5 with EndLag = 4 is stored as given.
        /// </summary>
        private int m_startLag;

        [ManuscriptProperty("The start lag", Default = 1)]
        public int StartLag
        {
            get { return m_startLag; }
            set { UpdateProperty(ref m_startLag, value); }
        }

        private int m_endLag;

        [ManuscriptProperty("The end lag", Default = 4)]
        public int EndLag
        {
            get { return m_endLag; }
            set { UpdateProperty(ref m_endLag, value); }
        }
    }
}
