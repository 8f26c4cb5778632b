/*
 * Describes a table block tagged BlockType.Table. It owns column definitions, an ordered Channels
 * collection of row groups and a cell spacing value that starts at 0.0. Both collections are
 * get-only and created once.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.FileStorage;
    using ZallaRen.Utilities;
    using ZallaRen.AnalyticsProperties.Analyses.Binder;

    public class TableProperties : BlockProperties
    {
        public TableProperties() 
        {
            BlockType = BlockType.Table;
        }

        /// <summary>
        /// Unlike Channels, this property carries no Manuscript attribute.
        /// </summary>
        public ColumnsProperties Columns { get; } = new ColumnsProperties();

        [ManuscriptChannelsProperty]
        public ObservableCollection<TableRowGroupProperties> Channels { get; } = new ObservableCollection<TableRowGroupProperties>();

        #region CellSpacing property

        private double m_cellSpacing;

        [ManuscriptProperty("Cell spacing", Default=0.0)]
        public double CellSpacing
        {
            get
            {
                return m_cellSpacing;
            }
            set
            {
                UpdateProperty(ref m_cellSpacing, value);
            }
        }

        #endregion
    }
}
