using System.Windows;

namespace Belnetor.Excel.Modules.Overview
{
    /// <summary>
    /// The layout of the overview dialog that is kept between sessions; Save stores it.
    /// </summary>
    public interface IOverviewBrowserState
    {
        GridLength LeftWidth { get; set; }

        bool SettingsIsExpanded { get; set; }

        void Save();
    }
}
