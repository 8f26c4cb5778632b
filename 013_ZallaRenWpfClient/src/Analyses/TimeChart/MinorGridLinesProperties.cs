using System.Windows.Media;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// Presentation properties for plot minor grid lines.
    /// </summary>
    [ManuscriptGenerator]
    public class MinorGridLinesProperties : PropertyChangedBase
    {
        #region MinorGridLine

        Color m_lineColor = Colors.White;

        /// <summary>
        /// Gets or sets the line color for minor grid line.
        /// </summary>
        [ManuscriptProperty("Grid line color", Default = "White")]
        public Color LineColor
        {
            get => m_lineColor;
            set => UpdateProperty(ref m_lineColor, value);
        }

        /// <summary>
        /// The default of 0.5 is half the major line width, so minor lines draw thinner than major
        /// ones.
        /// </summary>
        double m_lineWidth = 0.5;

        /// <summary>
        /// Gets or sets the line width for minor grids.
        /// </summary>
        [ManuscriptProperty("Grid line width", Default = 0.5)]
        public double LineWidth
        {
            get => m_lineWidth;
            set => UpdateProperty(ref m_lineWidth, value);
        }

        /// <summary>
        /// Starts at the enum's zero value, with no Default declared in the attribute.
        /// </summary>
        LineDashStyle m_lineDashStyle;

        /// <summary>
        /// Gets or sets the line dash style for minor grid lines.
        /// </summary>
        [ManuscriptProperty("Grid line dash style")]
        public LineDashStyle LineDashStyle
        {
            get => m_lineDashStyle;
            set => UpdateProperty(ref m_lineDashStyle, value);
        }

        /// <summary>
        /// Stays false by default, which matches Default = false in the attribute, so minor lines
        /// appear only once turned on.
        /// </summary>
        bool m_showGridLines;

        /// <summary>
        /// Gets or sets whether to show minor grid lines.
        /// </summary>
        [ManuscriptProperty("Show grid lines", Default = false)]
        public bool ShowGridLines
        {
            get => m_showGridLines;
            set => UpdateProperty(ref m_showGridLines, value);
        }

        #endregion MinorGridLine

        #region variable sources

        /// <summary>
        /// Gets or sets the variable source used for minor grid line color.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineColor) })]
        public string LineColorSource
        {
            get => m_lineColorSource;
            set => UpdateProperty(ref m_lineColorSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source used for minor grid line width.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineWidth) })]
        public string LineWidthSource
        {
            get => m_lineWidthSource;
            set => UpdateProperty(ref m_lineWidthSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source used for minor grid line dash style.
        /// </summary>
        [ManuscriptProperty(
            "Variable source",
            IsSource = true,
            VariableTargets = new[] { nameof(LineDashStyle) })]
        public string LineDashStyleSource
        {
            get => m_lineDashStyleSource;
            set => UpdateProperty(ref m_lineDashStyleSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source used for showing minor grid lines or not.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowGridLines) })]
        public string ShowGridLinesSource
        {
            get => m_showGridLinesSource;
            set => UpdateProperty(ref m_showGridLinesSource, value);
        }

        /// <summary>
        /// Each holds null when no variable source is linked to its property.
        /// </summary>
        string m_lineColorSource;
        string m_lineWidthSource;
        string m_lineDashStyleSource;
        string m_showGridLinesSource;

        #endregion variable sources
    }
}
