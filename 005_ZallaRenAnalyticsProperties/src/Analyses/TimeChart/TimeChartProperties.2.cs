/*
 * Holds the time chart's display and animation settings: axis label defaults, data language,
 * animation state and timing, hover values and an optional calendar. Each property reads its
 * backing field and writes through UpdateProperty, so every change goes through the same call.
 * Most properties carry a ManuscriptProperty attribute with a display name and default value,
 * while Calendar is marked only as a presentation property. The static constructor registers
 * ApplyVariablesGenerated with ManuscriptUtilities once for the type, before any instance is
 * created.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart;

[ManuscriptGenerator]
[CLSCompliant(false)]
public partial class TimeChartProperties : VariableProperties, IPaneProperties, IChartPresentationSize
{
    [ManuscriptProperty("Axis value labels default", Default = false)]
    public bool DefaultHorizontalAxisValueLabelsIsEnabled
    {
        get { return m_defaultHorizontalAxisValueLabelsIsEnabled; }
        set { UpdateProperty(ref m_defaultHorizontalAxisValueLabelsIsEnabled, value); }
    }

    [ManuscriptProperty("Axis annotation labels default", Default = false)]
    public bool DefaultAxisAnnotationLabelsIsEnabled
    {
        get { return m_defaultAxisAnnotationLabelsIsEnabled; }
        set { UpdateProperty(ref m_defaultAxisAnnotationLabelsIsEnabled, value); }
    }

    [ManuscriptProperty("Data language", Default = Language.English)]
    public Language DataLanguage
    {
        get { return m_dataLanguage; }
        set { UpdateProperty(ref m_dataLanguage, value); }
    }


    [ManuscriptProperty("Animate state", Default = AnimateWhenState.AfterPrevious)]
    public AnimateWhenState AnimateState
    {
        get { return m_animateState; }
        set { UpdateProperty(ref m_animateState, value); }
    }

    /// <summary>
    /// The animation timing values are plain doubles with no range check here, so zero or negative
    /// delays and durations reach UpdateProperty unchanged.
    /// </summary>
    [ManuscriptProperty("Animation delay", Default = 0d)]
    public double AnimationDelay
    {
        get { return m_animationDelay; }
        set { UpdateProperty(ref m_animationDelay, value); }
    }

    [ManuscriptProperty("Animation duration", Default = 3d)]
    public double AnimationDuration
    {
        get { return m_animationDuration; }
        set { UpdateProperty(ref m_animationDuration, value); }
    }

    [ManuscriptProperty("Show Data Point Values On Hover", Default = true)]
    public bool ShowValuesOnHover
    {
        get { return m_showValuesOnHover; }
        set { UpdateProperty(ref m_showValuesOnHover, value); }
    }

    [ManuscriptProperty("Animation end delay", Default = 0d)]
    public double AnimationEndDelay
    {
        get { return m_animationEndDelay; }
        set { UpdateProperty(ref m_animationEndDelay, value); }
    }

    /// <summary>
    /// Nullable, so null means no calendar is set; no ManuscriptProperty default applies to it.
    /// </summary>
    [PresentationProperty]
    public SeriesCalendar? Calendar
    {
        get { return m_calendar; }
        set { UpdateProperty(ref m_calendar, value); }
    }

    static TimeChartProperties()
    {
        ManuscriptUtilities.RegisterApplyVariables<TimeChartProperties>(ApplyVariablesGenerated);
    }
}
