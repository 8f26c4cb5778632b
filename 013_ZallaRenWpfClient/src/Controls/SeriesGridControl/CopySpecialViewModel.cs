using CommunityToolkit.Mvvm.Input;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

/// <summary>
/// The copy-special dialog: copy as a data set or as a data set linked to the document's file,
/// with the stored copy options. A link needs a document with a path; restricted or display-only
/// data can't be copied as a data set.
/// </summary>
public sealed class CopySpecialViewModel : WindowViewModelBase<ICopySpecialView>
{
	private bool m_asLinkedDataSet;

	public CopySpecialViewModel(ICopySpecialView view, ICopySpecialSettings settings, IShowHelpTopic showHelp)
		: base(view, null, showHelp, CommonHelpTopics.CopySpecialDialog)
	{
		view.Model = this;
		Settings = settings;
		OkCommand = new RelayCommand(ExecuteOk, () => CanCopyData);
		CancelCommand = new RelayCommand(() => View.Close(false));
	}

	public ICopySpecialSettings Settings { get; }

	public bool CanLink { get; private set; }

	public bool CanCopyData { get; private set; }

	public bool AsLinkedDataSet
	{
		get => m_asLinkedDataSet;
		set => UpdateProperty(ref m_asLinkedDataSet, value && CanLink);
	}

	/// <summary>
	/// Set when the dialog closes with OK.
	/// </summary>
	public CopySpecialInstruction? Result { get; private set; }

	public RelayCommand OkCommand { get; }

	public RelayCommand CancelCommand { get; }

	public void Initialize(bool canLink, bool canCopyData)
	{
		CanLink = canLink;
		CanCopyData = canCopyData;
		AsLinkedDataSet = false;
		Result = null;
		OnPropertyChanged(string.Empty);
		OkCommand.NotifyCanExecuteChanged();
	}

	private void ExecuteOk()
	{
		Settings.Save();
		Result = new CopySpecialInstruction { AsDataSet = true, AsLinkedDataSet = AsLinkedDataSet };
		View.Close(true);
	}
}
