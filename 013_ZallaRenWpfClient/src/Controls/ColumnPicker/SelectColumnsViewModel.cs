using System.Linq;
using CommunityToolkit.Mvvm.Input;
using Telerik.Windows.Controls;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.WpfClient.Controls.ColumnPicker;

/// <summary>
/// The column picker: one item per column of the grid (by its unique name), checked where the
/// column is visible, and whether the choice is stored with the document or kept locally.
/// </summary>
public sealed class SelectColumnsViewModel : PropertyChangedBase
{
	public sealed class ColumnItem : PropertyChangedBase
	{
		private bool m_isSelected;

		public ColumnItem(string name, string header, bool isSelected)
		{
			Name = name;
			Header = header;
			m_isSelected = isSelected;
		}

		public string Name { get; }

		public string Header { get; }

		public bool IsSelected
		{
			get => m_isSelected;
			set => UpdateProperty(ref m_isSelected, value);
		}
	}

	private StateSelectionMode m_stateSelectionMode;

	public SelectColumnsViewModel(SelectColumnsDialog view)
	{
		View = view;
		view.DataContext = this;
		OkCommand = new RelayCommand(() => view.Close(true));
		CancelCommand = new RelayCommand(() => view.Close(false));
	}

	public SelectColumnsDialog View { get; }

	public List<ColumnItem> Columns { get; } = new();

	public StateSelectionMode StateSelectionMode
	{
		get => m_stateSelectionMode;
		set => UpdateProperty(ref m_stateSelectionMode, value);
	}

	public bool IsDocumentState
	{
		get => StateSelectionMode == StateSelectionMode.DocumentState;
		set => StateSelectionMode = value ? StateSelectionMode.DocumentState : StateSelectionMode.LocalState;
	}

	/// <summary>
	/// The names of the checked columns, in the grid's order.
	/// </summary>
	public IList<string> UserSelection => Columns.Where(c => c.IsSelected).Select(c => c.Name).ToList();

	public RelayCommand OkCommand { get; }

	public RelayCommand CancelCommand { get; }

	public void Initialize(GridViewColumnCollection columns)
	{
		Columns.Clear();
		foreach (var column in columns.Where(c => !string.IsNullOrEmpty(c.UniqueName)))
			Columns.Add(new ColumnItem(column.UniqueName!, column.Header?.ToString() ?? column.UniqueName!, column.IsVisible));
	}
}
