using System.Windows.Media;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// Presentation properties for plot grid lines.
    /// </summary>
    [ManuscriptGenerator]
    public class MajorGridLinesProperties : PropertyChangedBase
    {
        #region MajorGridLine

        /// <summary>
        /// White matches Default = "White"; the colour is chosen to show on the plot background.
        /// </summary>
        Color m_majorLineColor = Colors.White;

        /// <summary>
        /// Gets or sets the major grid line color.
        /// </summary>
        [ManuscriptProperty("Grid line color", Default = "White")]
        public Color MajorLineColor
        {
            get => m_majorLineColor;
            set => UpdateProperty(ref m_majorLineColor, value);
        }

        /// <summary>
        /// A width of 1 must match the attribute Default of 1.
        /// </summary>
        double m_majorLineWidth = 1;

        /// <summary>
        /// Gets or sets the major grid line width.
        /// </summary>
        [ManuscriptProperty("Grid line width", Default = 1)]
        public double MajorLineWidth
        {
            get => m_majorLineWidth;
            set => UpdateProperty(ref m_majorLineWidth, value);
        }

        /// <summary>
        /// Starts at the enum's zero value, and the attribute declares no Default to compare it
        /// with.
        /// </summary>
        LineDashStyle m_majorLineDashStyle;

        /// <summary>
        /// Gets or sets the major grid line dash style.
        /// </summary>
        [ManuscriptProperty("Grid line dash style")]
        public LineDashStyle MajorLineDashStyle
        {
            get => m_majorLineDashStyle;
            set => UpdateProperty(ref m_majorLineDashStyle, value);
        }

        /// <summary>
        /// Major lines are shown by default, while the minor grid hides its lines until switched
        /// on.
        /// </summary>
        bool m_showMajorGridLines = true;

        /// <summary>
        /// Gets or sets whether to show major grid lines.
        /// </summary>
        [ManuscriptProperty("Show grid lines", Default = true)]
        public bool ShowMajorGridLines
        {
            get => m_showMajorGridLines;
            set => UpdateProperty(ref m_showMajorGridLines, value);
        }

        #endregion MajorGridLine

        #region variable sources

        /// <summary>
        /// Gets or sets the variable source used for major grid line color.
        /// </summary>
        [ManuscriptProperty(
            "Variable source",
            IsSource = true,
            VariableTargets = new[] { nameof(MajorLineColor) })]
        public string MajorLineColorSource
        {
            get => m_majorLineColorSource;
            set => UpdateProperty(ref m_majorLineColorSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source used for major grid line width.
        /// </summary>
        [ManuscriptProperty(
            "Variable source",
            IsSource = true,
            VariableTargets = new[] { nameof(MajorLineWidth) })]
        public string MajorLineWidthSource
        {
            get => m_majorLineWidthSource;
            set => UpdateProperty(ref m_majorLineWidthSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source used for major grid line dash style.
        /// </summary>
        [ManuscriptProperty(
            "Variable source",
            IsSource = true,
            VariableTargets = new[] { nameof(MajorLineDashStyle) })]
        public string MajorLineDashStyleSource
        {
            get => m_majorLineDashStyleSource;
            set => UpdateProperty(ref m_majorLineDashStyleSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source used for showing major grid lines or not.
        /// </summary>
        [ManuscriptProperty(
            "Variable source",
            IsSource = true,
            VariableTargets = new[] { nameof(ShowMajorGridLines) })]
        public string ShowMajorGridLinesSource
        {
            get => m_showMajorGridLinesSource;
            set => UpdateProperty(ref m_showMajorGridLinesSource, value);
        }

        /// <summary>
        /// These backing fields are declared after the properties that use them; each holds null
        /// until a variable source is linked.
        /// </summary>
        string m_majorLineColorSource;
        string m_majorLineWidthSource;
        string m_majorLineDashStyleSource;
        string m_showMajorGridLinesSource;

        #endregion variable sources
    }
}
