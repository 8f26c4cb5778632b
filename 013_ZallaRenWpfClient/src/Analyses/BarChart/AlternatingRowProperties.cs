/*
 * Holds the colour settings for one of two alternating rows: a background and a separator colour,
 * each with a custom-value flag and a variable-source string. The row index fixed at construction
 * picks which background default GetDefaultValue reports. HasDefaultValue and GetDefaultValue
 * answer for the same two property names.
 */
using System;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    /// <summary>
    /// AlternatingRowProperties
    /// </summary>
    [ManuscriptGenerator]
    public class AlternatingRowProperties : PropertyChangedBase, IPropertyDefault
    {
        /// <summary>
        /// One shade per row index; GetDefaultValue reads entry m_index, so index 1 gets RGB
        /// 241,241,241.
        /// </summary>
        private static readonly Color[] DefaultBackgroundColors = {
                                                                      Color.FromRgb(235, 235, 235),
                                                                      Color.FromRgb(241, 241, 241)
                                                                  };

        /// <summary>
        /// m_backgroundColor
        /// </summary>
        private Color m_backgroundColor;

        /// <summary>
        /// m_separatorColor
        /// </summary>
        private Color m_separatorColor;

        /// <summary>
        /// m_index
        /// </summary>
        private readonly int m_index;

        /// <summary>
        /// m_useCustomBackgroundColor
        /// </summary>
        private bool m_useCustomBackgroundColor;

        /// <summary>
        /// m_useCustomSeparatorColor
        /// </summary>
        private bool m_useCustomSeparatorColor;

        public AlternatingRowProperties(int index)
        {
            // Only 0 and 1 pass, matching the two array entries, so the lookup in GetDefaultValue
            // cannot go out of range; -1 or 2 throws before m_index is set.
            if (index < 0 || index > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, "Only 0 and 1 are valid. ");
            }
            m_index = index;
        }

        [ManuscriptProperty("Background color.")]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value, "BackgroundColor"); }
        }

        [ManuscriptProperty("Separator color.")]
        public Color SeparatorColor
        {
            get { return m_separatorColor; }
            set { UpdateProperty(ref m_separatorColor, value, "SeparatorColor"); }
        }

        /// <summary>
        /// Stored apart from BackgroundColor, which keeps its own value whichever way this flag is
        /// set.
        /// </summary>
        [ManuscriptProperty("Use custom background color.", IsPinning = true)]
        public bool UseCustomBackgroundColor
        {
            get
            {
                return m_useCustomBackgroundColor;
            }
            set
            {
                UpdateProperty(ref m_useCustomBackgroundColor, value, nameof(UseCustomBackgroundColor));
            }

        }

        [ManuscriptProperty("Use custom separator color.", IsPinning = true)]
        public bool UseCustomSeparatorColor
        {
            get
            {
                return m_useCustomSeparatorColor;
            }
            set
            {
                UpdateProperty(ref m_useCustomSeparatorColor, value, nameof(UseCustomSeparatorColor));
            }

        }

        public bool HasDefaultValue(string propertyName)
        {
            // Any other name, null included, returns false; GetDefaultValue throws for exactly
            // those names.
            return propertyName == nameof(BackgroundColor) || propertyName == nameof(SeparatorColor);
        }

        public object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(BackgroundColor):
                    // m_index is readonly, so each instance always reports the same shade.
                    return DefaultBackgroundColors[m_index];

                case nameof(SeparatorColor):
                    // Ignores the index, so both rows default to black separators.
                    return Colors.Black;
            }
            // Reached for every name HasDefaultValue rejects, so the two methods must list the
            // same names.
            throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "No default.");
        }

        /// <summary>
        /// VariableTargets ties this string to BackgroundColor; SeparatorColorSource below does the
        /// same for SeparatorColor.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BackgroundColor) })]
        public string BackgroundColorSource
        {
            get { return m_backgroundColorSource; }
            set { UpdateProperty(ref m_backgroundColorSource, value, "BackgroundColorSource"); }
        }

        /// <summary>
        /// m_backgroundColorSource
        /// </summary>
        private string m_backgroundColorSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(SeparatorColor) })]
        public string SeparatorColorSource
        {
            get { return m_separatorColorSource; }
            set { UpdateProperty(ref m_separatorColorSource, value, "SeparatorColorSource"); }
        }
        /// <summary>
        /// m_separatorColorSource
        /// </summary>
        private string m_separatorColorSource;
    }
}
