/*
 * Keeps the series browser's layout state in an auto-saving settings view model. Each property
 * reads and writes through the base class's value store, and its Setting attribute supplies the
 * default.
 */
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser;

public class SelectSeriesBrowserSettings : AutoSaveSettingsViewModel, ISelectSeriesBrowserState
{
    public SelectSeriesBrowserSettings(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
        : base(logger, errorSink, metadata, settingsSource, true)
    {
    }

    /// <summary>
    /// The default "6*" is a star-sized share of the grid's width.
    /// </summary>
    [Setting("6*")]
    public GridLength LeftWidth
    {
        get
        {
            return (GridLength)this.GetValue();
        }

        set
        {
            this.SetValue(value);
        }
    }

    [Setting(0)]
    public int SelectedBrowseTabIndex
    {
        get
        {
            return (int)this.GetValue();
        }

        // Only the tab index raises an explicit property change on set, so bindings follow changes
        // that code makes to it.
        set
        {
            this.SetValue(value);
            this.OnPropertyChanged();
        }
    }

    [Setting(true)]
    public bool SettingsIsExpanded
    {
        get
        {
            return (bool)this.GetValue();
        }

        set
        {
            this.SetValue(value);
        }
    }
}
