/*
 * Holds the chart resource dialog's persisted settings: tree layout values, the selected path and
 * the publish profile, on top of the inherited window position. SelectedDirectory is not stored
 * itself; it converts to and from the stored SelectedPath string.
 */
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.PublishedAsset;

using ZallaRen.Common;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public class CreateChartResourceDialogState : WindowPositionConfiguration
{
    [Setting("180")]
    public string? TreeWidth
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    [Setting("*")]
    public string? TreeHeightUpper
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    [Setting("*")]
    public string? TreeHeightLower
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    [Setting]
    public string? SelectedPath
    {
        get => GetValue<string>();
        set => SetValue(value);
    }
    
    [Setting]
    public PublishProfileSetting? SelectedProfile
    {
        get => GetValue<PublishProfileSetting>();
        set => SetValue(value);
    }

    public Mri? SelectedDirectory
    {
        // A fresh Mri is parsed from the stored string on every read, and a null path yields null.
        get => SelectedPath != null ? new(SelectedPath) : null;
        // Assigning null clears the stored path.
        set => SelectedPath = value?.ToString();
    }
}
