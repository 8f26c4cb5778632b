/*
 * Carries the pie-specific chart settings: default slice settings, an optional custom start angle
 * and an optional fixed radius. Each of the two values is paired with a "use custom" flag, and
 * each flag and value has a string Source property that names it as a variable target. Setters
 * pass their backing field to UpdateProperty from ChartPropertiesBase.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CartesianCommon;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Statistics;
using Prism.Mvvm;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    [ManuscriptGenerator]
    public class PieChartTemplateProperties : ChartPropertiesBase 
    {


        /// <summary>
        /// Null until assigned; no default SliceProperties object is created here.
        /// </summary>
        [ManuscriptNestedProperty]
        public SliceProperties SliceDefaults
        {
            get => m_sliceDefaults;
            set => UpdateProperty(ref m_sliceDefaults, value);
        }
        /// <summary>
        /// The flag and its value form a pair; the declared defaults false and 0.0 match the
        /// default values of bool and double fields.
        /// </summary>
        [ManuscriptProperty("Use custom start angle",Default = false)]
        public bool UseCustomStartAngleDegrees
        {
            get => m_useCustomStartAngleDegrees;
            set => UpdateProperty(ref m_useCustomStartAngleDegrees, value);
        }
        [ManuscriptProperty("Start angle",Default = 0.0)]
        public double StartAngleDegrees
        {
            get => m_startAngleDegrees;
            set => UpdateProperty(ref m_startAngleDegrees, value);
        }

        /// <summary>
        /// Backed by m_useCustomStartFixedRadius, whose name differs from the property's.
        /// </summary>
        [ManuscriptProperty("Use custom fixed radius", Default = false)]
        public bool UseCustomFixedRadius
        {
            get => m_useCustomStartFixedRadius;
            set => UpdateProperty(ref m_useCustomStartFixedRadius, value);
        }
        /// <summary>
        /// The attribute declares NaN as the default, but m_fixedRadius has no initializer, so a
        /// newly constructed instance holds 0.0 until a value is set.
        /// </summary>
        [ManuscriptProperty("Fixed radius", Default = double.NaN)]
        public double FixedRadius
        {
            get => m_fixedRadius;
            set => UpdateProperty(ref m_fixedRadius, value);
        }
        private SliceProperties m_sliceDefaults;
        private bool m_useCustomStartAngleDegrees;
        private double m_startAngleDegrees;
        private bool m_useCustomStartFixedRadius;
        private double m_fixedRadius;
        /// <summary>
        /// Each Source string names its target property through VariableTargets; the four targets
        /// here are the two flags and their two values.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseCustomStartAngleDegrees" })]
        public string UseCustomStartAngleDegreesSource
        {
            get => m_useCustomStartAngleDegreesSource;
            set => UpdateProperty(ref m_useCustomStartAngleDegreesSource,value);
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "StartAngleDegrees" })]
        public string StartAngleDegreesSource
        {
            get => m_startAngleDegreesSource;
            set => UpdateProperty(ref m_startAngleDegreesSource, value);
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseCustomFixedRadius" })]
        public string UseCustomFixedRadiusSource
        {
            get => m_useCustomFixedRadiusSource;
            set => UpdateProperty(ref m_useCustomFixedRadiusSource, value);
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "FixedRadius" })]
        public string FixedRadiusSource
        {
            get => m_fixedRadiusSource;
            set => UpdateProperty(ref m_fixedRadiusSource, value);
        }

        private string m_useCustomStartAngleDegreesSource;
        private string m_startAngleDegreesSource;
        private string m_useCustomFixedRadiusSource;
        private string m_fixedRadiusSource;
    }
}
