/*
 * Adds two chart settings to the time chart's properties and registers this type's generated
 * variable-applying routine once. Both setters pass their backing field by reference to
 * UpdateProperty, and the registration runs from the static constructor.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.AnalyticsProperties.Analyses;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    #region Manuscript

    public partial class TimeChartProperties : VariableProperties, IChartPresentationSize
    {
        #region Properties

        [ManuscriptProperty("Animation end delay", Default = 0.0)]
        public double AnimationEndDelay
        {
            get { return m_animationEndDelay; }
            set { UpdateProperty(ref m_animationEndDelay, value); }
        }

        [PresentationProperty]
        public SeriesCalendar Calendar
        {
            get { return m_calendar; }
            set { UpdateProperty(ref m_calendar, value); }
        }

        #endregion

        #region ApplyVariablesGenerated

        /// <summary>
        /// The runtime runs this once, before the first instance is created or any static member is
        /// used, so the registration is in place before any TimeChartProperties object exists.
        /// </summary>
        static TimeChartProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<TimeChartProperties>(ApplyVariablesGenerated);
        }
        #endregion
    }
    #endregion
}
