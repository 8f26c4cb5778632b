/*
 * Holds one row or column placement for a series matrix, pairing an original matrix index with a
 * display index, plus a container whose observable Order list collects these placements.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.SeriesMatrix
{
    public sealed class SeriesMatrixOrderDefinition : PropertyChangedBase
    {
        public SeriesMatrixOrderDefinition()
        {
            // Each new definition gets its channel id from
            // ManuscriptPropertiesBase.CreateChannelPropertiesId when it is built, instead of
            // waiting for a caller to set one.
            this.ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        private int m_matrixIndex;

        [ManuscriptProperty("The original matrix index", Default = -1)]
        public int MatrixIndex
        {
            get
            {
                return m_matrixIndex;
            }
            set
            {
                UpdateProperty(ref this.m_matrixIndex, value, "MatrixIndex");
            }
        }

        private int m_displayIndex;

        [ManuscriptProperty("The display index", Default = -1)]
        public int DisplayIndex
        {
            get
            {
                return m_displayIndex;
            }
            set
            {
                UpdateProperty(ref this.m_displayIndex, value, "DisplayIndex");
            }
        }

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }
    }

    public class SeriesMatrixOrderDefinitions : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<SeriesMatrixOrderDefinition> Order { get; } = new ObservableCollection<SeriesMatrixOrderDefinition>();
    }
}
