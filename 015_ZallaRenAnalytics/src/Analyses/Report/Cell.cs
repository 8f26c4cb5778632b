using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common.Entities;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// Base class for all cells used in reporting that implements IReportCell.
    /// </summary>
    internal abstract class Cell : IReportCell, INotifyPropertyChanged
    {
        /// <inheritdoc/>
        public abstract IEntityIdentifier EntityIdentifier { get; }

        /// <inheritdoc/>
        public abstract ReportCellType CellType { get; }

        /// <inheritdoc/>
        public abstract object Content { get; }

        /// <inheritdoc/>
        public abstract string ToolTip { get; }

        /// <inheritdoc/>
        public abstract object Value { get; }

        /// <inheritdoc/>
        public bool SpanSubsequentCells { get; set; }

        /// <inheritdoc/>
        public abstract ReportCellStyle CellStyle { get; }

        /// <inheritdoc/>
        public abstract ReportCellAlignment CellAlignment { get; }

        /// <inheritdoc/>
        public abstract bool IsBasedOnEntityData { get; }

        /// <inheritdoc/>
        public bool IsOnFirstLevelHeaderRow { get; set; }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Called when a setting of the report cell changed, and this change does not invalidate the cell itself.
        /// For example the tag has changed, or the user made some user input for this cell or the connection status
        /// of an entity id changed.
        /// </summary>
        /// <param name="e">Argument that contains the name of the property that was changed.</param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Matching the declaration of the interface IReportCell.")]
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is read once, so a subscriber removed concurrently cannot cause a null
            // invocation between the check and the call.
            PropertyChanged?.Invoke(this, e);
        }
    }
}
