using System.Windows;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// The layout of the select series dialog that is kept between sessions.
    /// </summary>
    public interface ISelectSeriesBrowserState
    {
        GridLength LeftWidth { get; set; }

        int SelectedBrowseTabIndex { get; set; }

        bool SettingsIsExpanded { get; set; }
    }
}
