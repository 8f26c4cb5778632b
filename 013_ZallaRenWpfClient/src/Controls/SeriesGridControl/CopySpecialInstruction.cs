namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

/// <summary>
/// The choices of the copy-special dialog (<see cref="ICopySpecialController"/>) for copying an
/// analysis as a data set; null where the dialog is cancelled. A linked data set is also a data set.
/// </summary>
public sealed class CopySpecialInstruction
{
	public bool AsDataSet { get; init; }

	public bool AsLinkedDataSet { get; init; }
}
