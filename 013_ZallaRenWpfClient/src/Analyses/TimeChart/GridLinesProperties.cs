/*
 * Groups major and minor grid-line settings as two nested manuscript properties on one object that
 * also implements IGridLinesProperties.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public class GridLinesProperties : PropertyChangedBase, IGridLinesProperties
    {
        /// <summary>
        /// Neither field has an initializer, so both properties read null until something assigns
        /// them.
        /// </summary>
        private MajorGridLinesProperties m_majorGridLines;
        private MinorGridLinesProperties m_minorGridLines;

        [ManuscriptNestedProperty]
        public MajorGridLinesProperties MajorGridLines
        {
            get { return m_majorGridLines; }
            set { UpdateProperty(ref m_majorGridLines, value); }
        }

        [ManuscriptNestedProperty]
        public MinorGridLinesProperties MinorGridLines
        {
            get { return m_minorGridLines; }
            set { UpdateProperty(ref m_minorGridLines, value); }
        }
    }
}
