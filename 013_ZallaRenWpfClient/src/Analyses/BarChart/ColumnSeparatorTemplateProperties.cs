/*
 * Holds a column separator's color, width and mode as observable properties. Each one is paired
 * with a string source property whose ManuscriptProperty names it in VariableTargets. Every setter
 * passes its value straight to UpdateProperty with no validation, and the public constructor does
 * nothing. All values therefore start at their type defaults: a default Color, width 0, the enum's
 * zero value for mode, and null sources.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    /// <summary>
    /// Holds the separator properties
    /// </summary>
    [ManuscriptGenerator]
    public class ColumnSeparatorTemplateProperties : PropertyChangedBase
    {
        [ManuscriptProperty("Separator color", Default = "#FF7F7F7F")]
        public Color SeparatorColor
        {
            get
            {
                return m_separatorColor;
            }
            set
            {
                UpdateProperty(ref m_separatorColor, value);
            }
        }

        [ManuscriptProperty("Separator width", Default = 0d)]
        public double SeparatorWidth
        {
            get
            {
                return m_separatorWidth;
            }
            set
            {
                // Unlike the other double setters in these column classes, this one uses the
                // UpdateProperty overload without DoubleExtension.IsEqualValue.
                UpdateProperty(ref m_separatorWidth, value);
            }
        }

        [ManuscriptProperty("Separator mode", Default = ColumnSeparatorMode.All)]
        public ColumnSeparatorMode SeparatorMode
        {
            get
            {
                return m_separatorMode;
            }
            set
            {
                UpdateProperty(ref m_separatorMode, value);
            }
        }

        /// <summary>
        /// The three source properties are plain strings linked to their targets only by the names
        /// in VariableTargets. These names are string literals, not nameof, so renaming
        /// SeparatorColor, SeparatorWidth or SeparatorMode needs them changed by hand.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "SeparatorColor" })]
        public string SeparatorColorSource
        {
            get
            {
                return m_separatorColorSource;
            }
            set
            {
                UpdateProperty(ref m_separatorColorSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "SeparatorWidth" })]
        public string SeparatorWidthSource
        {
            get
            {
                return m_separatorWidthSource;
            }
            set
            {
                UpdateProperty(ref m_separatorWidthSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "SeparatorMode" })]
        public string SeparatorModeSource
        {
            get
            {
                return m_separatorModeSource;
            }
            set
            {
                UpdateProperty(ref m_separatorModeSource, value);
            }
        }

        public ColumnSeparatorTemplateProperties() { }

        private Color m_separatorColor;
        private double m_separatorWidth;
        private ColumnSeparatorMode m_separatorMode;

        private string m_separatorColorSource;
        private string m_separatorWidthSource;
        private string m_separatorModeSource;
    }
}
