/*
 * Holds one series' place in a matrix display: the index it had in the matrix and the index it is
 * shown at. Both indices raise change notification through UpdateProperty and are saved as
 * manuscript properties with a default of -1. ChannelId is a plain auto-property with no
 * notification, filled once in the constructor.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.SeriesMatrix
{
    /// <summary>
    /// Contains information about a series display order.
    /// </summary>
    public sealed class SeriesMatrixOrderDefinition : PropertyChangedBase
    {
        #region Fields

        private int m_matrixIndex;
        private int m_displayIndex;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesMatrixOrderDefinition"/> class.
        /// </summary>
        public SeriesMatrixOrderDefinition()
        {
            // Each new instance gets a fresh id from ManuscriptPropertiesBase here, so an instance
            // never starts without a ChannelId even before a manuscript is loaded into it.
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        #endregion Constructors

        #region Properties
        #region Manuscript properties

        /// <summary>
        /// The field has no initializer; the -1 here is the default the manuscript attribute
        /// declares.
        /// </summary>
        [ManuscriptProperty("The original matrix index", Default = -1)]
        public int MatrixIndex
        {
            get { return m_matrixIndex; }
            set
            {
                UpdateProperty(ref m_matrixIndex, value, nameof(MatrixIndex));
            }
        }

        [ManuscriptProperty("The display index", Default = -1)]
        public int DisplayIndex
        {
            get { return m_displayIndex; }
            set
            {
                UpdateProperty(ref m_displayIndex, value, nameof(DisplayIndex));
            }
        }

        #endregion

        /// <summary>
        /// ChannelId is an auto-property, so setting it bypasses UpdateProperty and raises no
        /// notification, unlike the two indices.
        /// </summary>
        [ManuscriptChannelIdProperty()]
        public string ChannelId
        {
            get;
            set;
        }
        #endregion
    }
}
