/*
 * Extends the column separator template settings with one UseCustomSeparator flag, an observable
 * pinning ManuscriptProperty defaulting to false; the color, width and mode values come from the
 * base class.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    /// <summary>
    /// Holds the separator properties
    /// </summary>
    [ManuscriptGenerator]
    public class ColumnSeparatorProperties : ColumnSeparatorTemplateProperties
    {
        [ManuscriptProperty("Use custom separator", Default = false, IsPinning = true)]
        public bool UseCustomSeparator
        {
            get
            {
                return m_useCustomSeparator;
            }
            set
            {
                UpdateProperty(ref m_useCustomSeparator, value);
            }
        }

        private bool m_useCustomSeparator;
    }
}
