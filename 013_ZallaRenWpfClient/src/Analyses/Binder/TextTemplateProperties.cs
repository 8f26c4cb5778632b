/*
 * Keeps a fixed height that starts as NaN, plus a variable-source string tied to it. Height is
 * validated before it is stored.
 */
using System;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// TextTemplateProperties
    /// </summary>
    [ManuscriptGenerator]
    public class TextTemplateProperties : PropertyChangedBase
    {
        /// <summary>
        /// m_height
        /// </summary>
        private double m_height = double.NaN;

        [ManuscriptProperty("Fixed height", Default = double.NaN)]
        public double Height
        {
            get { return m_height; }
            set
            {
                // When IsEqualValue reports the same height, the setter returns without checking
                // or raising OnPropertyChanged.
                if (!m_height.IsEqualValue(value))
                {
                    // Zero or a negative value throws, leaving the old height in place; NaN is not
                    // <= 0, so it passes this check.
                    if (value <= 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), value, "Must be greater than zero.");
                    }

                    m_height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

       
        /// <summary>
        /// m_heightSource
        /// </summary>
        private string m_heightSource;

        /// <summary>
        /// VariableTargets names Height by a literal string, which must match that property's name.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Height" })]
        public string HeightSource
        {
            get { return m_heightSource; }
            set { UpdateProperty(ref m_heightSource, value, "HeightSource"); }
        }
    }
}
