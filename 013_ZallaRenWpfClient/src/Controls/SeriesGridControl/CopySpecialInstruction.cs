namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

/// <summary>
/// The choices of the copy-special dialog (<see cref="ICopySpecialController"/>) for copying an
/// analysis as a data set; null where the dialog is not shown.
/// </summary>
public sealed class CopySpecialInstruction
{
}
