/*
 * Every window close that does not come from Close(bool) is sent through the view model's cancel
 * command. The close goes ahead only if that command called Close(bool) in the meantime; otherwise
 * it is cancelled. m_closing stops Close(bool) from starting a second close while one is already
 * running. Error notifications are held back while saving.
 */
using System.ComponentModel;
using ZallaRen.WpfClient.Controls;

namespace ZallaRen.WpfClient.Modules.SettingsDialog;

public sealed partial class SettingsView : Dialog, ISettingsView
{
    private bool m_reallyClose;
    private bool m_closing;

    public SettingsView()
    {
        InitializeComponent();
    }

    public SettingsViewModel? Model
    {
        get => DataContext as SettingsViewModel;
        set => DataContext = value;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        this.m_closing = true;
        try
        {
            base.OnClosing(e);
            if (this.m_reallyClose)
                return;
            this.Model!.CancelCommand.Execute(null);
            if (this.m_reallyClose)
                return;
            // Cancel did not close the window, for example because a save is still writing, so the
            // window stays open.
            e.Cancel = true;
        }
        finally
        {
            this.m_closing = false;
        }
    }

    public override void Close(bool result)
    {
        if (this.m_reallyClose)
            return;
        this.m_reallyClose = true;
        DialogResult = result;
        if (this.m_closing)
            return;
        base.Close();
    }

    public override bool AllowErrorNotification => base.AllowErrorNotification && !this.Model!.IsSaving;

    public override bool AllowUserErrorNotification => base.AllowUserErrorNotification && !this.Model!.IsSaving;
}
