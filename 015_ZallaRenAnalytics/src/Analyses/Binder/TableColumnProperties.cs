/*
 * Holds one table column's width as a WPF GridLength. The width starts as GridLength.Auto, which
 * agrees with the attribute's string default "auto".
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Document;
    using System.Windows;

    public class TableColumnProperties : OrderedChannelPropertiesBase
    {
        [ManuscriptProperty("Width", Default = "auto")]
        public GridLength Width
        {
            get
            {
                return m_width;
            }
            set
            {
                UpdateProperty(ref m_width, value);
            }
        }

        private GridLength m_width = GridLength.Auto;
    }
}
