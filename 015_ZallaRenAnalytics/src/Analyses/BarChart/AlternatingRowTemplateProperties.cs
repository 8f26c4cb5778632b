/*
 * Holds the background and separator colors for one of two alternating rows, and answers
 * default-value queries by property name through IPropertyDefault. The row index fixed at
 * construction picks which of two background shades GetDefaultValue reports, while the separator
 * default is black for both rows. HasDefaultValue and GetDefaultValue cover the same two names,
 * and any other name makes GetDefaultValue throw.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    using System;
    using System.Windows.Media;

    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class AlternatingRowTemplateProperties : PropertyChangedBase, IPropertyDefault
    {
        /// <summary>
        /// Holds the default for <see cref="BackgroundColor"/>.
        /// </summary>        
        private static readonly Color[] DefaultBackgroundColors = { Color.FromRgb(235, 235, 235), Color.FromRgb(241, 241, 241) };

        /// <summary>
        /// Holds the row index. 
        /// </summary>
        private readonly int m_index;

        /// <summary>
        /// Holds the <see cref="BackgroundColor"/> property definition.
        /// </summary>
        private Color m_backgroundColor;

        /// <summary>
        /// Holds the <see cref="SeparatorColor"/> property definition.
        /// </summary>
        private Color m_separatorColor;

        public AlternatingRowTemplateProperties(int index)
        {
            // The index later selects an entry of the two-element DefaultBackgroundColors array,
            // so it is checked here; index 2 would otherwise surface only later, as an
            // IndexOutOfRangeException inside GetDefaultValue.
            if (index < 0 || index > 1)
            {
                throw new ArgumentOutOfRangeException("index", index, @"Only 0 and 1 are valid. ");
            }

            m_index = index;
        }

        [ManuscriptProperty("Background color.")]
        public Color BackgroundColor
        {
            get
            {
                return m_backgroundColor;
            }
            
            set
            {
                UpdateProperty(ref m_backgroundColor, value);
            }
        }

        [ManuscriptProperty("Separator color.")]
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

        /// <inheritdoc />
        public bool HasDefaultValue(string propertyName)
        {
            // Names are matched as exact, case-sensitive strings, so renaming either color
            // property means updating this switch and the one in GetDefaultValue.
            switch (propertyName)
            {
                case "BackgroundColor":
                case "SeparatorColor":
                    return true;

                default:
                    return false;
            }
        }

        /// <inheritdoc />
        public object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case "BackgroundColor":
                    // Row 0 gets the first array entry and row 1 the second, so the two
                    // alternating rows default to different shades.
                    return DefaultBackgroundColors[m_index];

                case "SeparatorColor":
                    return Colors.Black;

                default:
                    // Callers are expected to ask HasDefaultValue first; every name it answers
                    // false for ends here.
                    throw new ArgumentOutOfRangeException("propertyName", propertyName, "No default.");
            }
        }


    }
}
