/*
 * Stores one table column's width, starting as GridLength.Auto.
 */
using System.Windows;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    ///<summary>
    /// TableColumnProperties
    ///</summary>
    public class TableColumnProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// m_width
        /// </summary>
        private GridLength m_width = GridLength.Auto;
        /// <summary>
        /// Width
        /// </summary>
        [ManuscriptProperty("Width", Default = "auto")]
        public GridLength Width
        {
            // The field initialiser keeps the starting value in step with the attribute's "auto"
            // default.
            get { return m_width; }
            set { UpdateProperty(ref m_width, value, "Width"); }
        }
    }
}
