/*
 * Groups the major and minor grid line settings as two nested properties behind
 * IGridLinesProperties. Neither field has an initializer, so both are null until a caller assigns
 * instances, and readers must handle that null or set them first.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class GridLinesProperties : PropertyChangedBase, IGridLinesProperties
    {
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
