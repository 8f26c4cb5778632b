/*
 * Holds the template values for a chart text: height, width, distance and position. Each value is
 * paired with a nullable string property whose attribute marks it as a source and names that value
 * through VariableTargets. Every setter stores through UpdateProperty from PropertyChangedBase,
 * and only Width alters its input. Field initializers mirror the attribute Default values, so a
 * new instance already holds the declared defaults.
 */
#nullable enable

using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    [ManuscriptGenerator]
    public class ChartTextTemplateProperties : PropertyChangedBase
    {
        /// <summary>
        /// NaN is a real stored value here: it is both the initial height and the attribute
        /// default, and unlike the Width setter, the Height setter keeps it.
        /// </summary>
        private double m_height = double.NaN;
        private double m_width = 100;
        private double m_distance;
        private ChartTextMode m_position;
        private string? m_heightSource;
        private string? m_widthSource;
        private string? m_distanceSource;
        private string? m_positionSource;

        [ManuscriptProperty("Height", Default = double.NaN)]
        public double Height
        {
            get => m_height;
            set => UpdateProperty(ref m_height, value);
        }

        [ManuscriptProperty("Width", Default = 100)]
        public double Width
        {
            get => m_width;
            // A NaN width is replaced by 100, the default, so Width never holds NaN. For example,
            // Width = double.NaN stores 100, while Width = 0 is kept as 0.
            set => UpdateProperty(ref m_width, double.IsNaN(value) ? 100 : value);
        }

        [ManuscriptProperty("Distance", Default = 0)]
        public double Distance
        {
            get => m_distance;
            set => UpdateProperty(ref m_distance, value);
        }

        [ManuscriptProperty("Position", Default = (ChartTextMode)0)]
        public ChartTextMode Position
        {
            get => m_position;
            set => UpdateProperty(ref m_position, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Height) })]
        public string? HeightSource
        {
            get => m_heightSource;
            set => UpdateProperty(ref m_heightSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Width) })]
        public string? WidthSource
        {
            get => m_widthSource;
            set => UpdateProperty(ref m_widthSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Distance) })]
        public string? DistanceSource
        {
            get => m_distanceSource;
            set => UpdateProperty(ref m_distanceSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Position) })]
        public string? PositionSource
        {
            get => m_positionSource;
            set => UpdateProperty(ref m_positionSource, value);
        }
    }
}
