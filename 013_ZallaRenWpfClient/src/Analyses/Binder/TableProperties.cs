using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    ///<summary>
    /// TableProperties
    ///</summary>
    public class TableProperties : BlockProperties
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="TableProperties" /> class.
        ///</summary>
        public TableProperties()
        {
            // Marks this block as a table. Column settings are kept in Columns, apart from the row
            // groups in Channels.
            BlockType = BlockType.Table;
        }

        /// <summary>
        /// Columns
        /// </summary>
        public ColumnsProperties Columns { get; } = new ColumnsProperties();
        /// <summary>
        /// Channels
        /// </summary>
        [ManuscriptChannelsProperty]
        // ReSharper disable once EventNeverSubscribedTo.Global
        public ObservableCollection<TableRowGroupProperties> Channels { get; } = new ObservableCollection<TableRowGroupProperties>();
        /// <summary>
        /// m_cellSpacing
        /// </summary>
        private double m_cellSpacing;
        /// <summary>
        /// CellSpacing
        /// </summary>
        [ManuscriptProperty("Cell spacing", Default = 0d)]
        public double CellSpacing
        {
            // 0 is the declared default; no range check is made on the value.
            get { return m_cellSpacing; }
            set { UpdateProperty(ref m_cellSpacing, value, "CellSpacing"); }
        }
    }
}
