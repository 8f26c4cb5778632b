namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    /// Saved layout of the analytics view.
    /// </summary>
    public interface IAnalyticsViewState
    {
        /// <summary>
        /// In automatic mode, the comments field hides when there are no analyzed documents, and shows otherwise.
        /// </summary>
        CommentsFieldMode CommentsFieldMode
        {
            get; set;
        }

        /// <summary>
        /// Whether the browse tree stays open.
        /// </summary>
        bool IsBrowseTreePinned
        {
            get; set;
        }

        /// <summary>
        /// Whether the analysis tree is collapsed.
        /// </summary>
        bool IsAnalysisTreeCollapsed
        {
            get; set;
        }
    }
}
