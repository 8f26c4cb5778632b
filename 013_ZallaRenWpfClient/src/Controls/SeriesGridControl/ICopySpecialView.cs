namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

/// <summary>
/// The window of the copy-special dialog.
/// </summary>
public interface ICopySpecialView : IDialogView<CopySpecialViewModel>
{
}
