using System.ComponentModel;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

/// <summary>
/// Represents analytics view state; its views follow its changes.
/// </summary>
public interface IAnalyticsViewState : INotifyPropertyChanged
{
    /// <summary>
    /// Gets or sets a value indicating how the comment fields is shown (if at all)
    /// </summary>
    CommentsFieldMode CommentsFieldMode { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the browse tree is pinned.
    /// </summary>
    bool IsBrowseTreePinned { get; set; }

    /// <summary>
    /// Determines whether the analysis tree is collapsed (true) or not (false).
    /// </summary>
    bool IsAnalysisTreeCollapsed { get; set; }
}
