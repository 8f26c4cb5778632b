namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    /// Saved state for a tab control so the selected tab is restored.
    /// </summary>
    public interface IActivityTabControlState
    {
        /// <summary>
        /// An integer reflecting the index value of the currently selected tab
        /// </summary>
        public int TabIndex
        {
            get;
            set;
        }
    }
}
