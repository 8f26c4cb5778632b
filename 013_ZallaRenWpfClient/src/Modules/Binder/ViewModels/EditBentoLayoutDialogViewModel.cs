using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.WpfClient.Modules.Binder.Views;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// The dialog that edits the bento layout of a page: the rows and columns of its grid and the
	/// boxes placed on it. It works on copies; the caller builds the page's new layout from
	/// <see cref="Rows"/>, <see cref="Columns"/> and <see cref="Boxes"/> when the dialog closes with OK.
	/// </summary>
	public sealed class EditBentoLayoutDialogViewModel : WindowViewModelBase<EditBentoLayoutDialogView>
	{
		private int m_rows;
		private int m_columns;

		public EditBentoLayoutDialogViewModel(EditBentoLayoutDialogView view, BentoLayoutProperties layout)
			: base(view, nameof(EditBentoLayoutDialogViewModel))
		{
			m_rows = layout.Rows;
			m_columns = layout.Columns;
			Boxes = new ObservableCollection<BentoBoxProperties>(layout.Boxes.Select(b => new BentoBoxProperties
			{
				Row = b.Row,
				Column = b.Column,
				RowSpan = b.RowSpan,
				ColumnSpan = b.ColumnSpan
			}));
			OkCommand = new RelayCommand(() => View.Close(true));
			view.Model = this;
		}

		public int Rows
		{
			get => m_rows;
			set => UpdateProperty(ref m_rows, value);
		}

		public int Columns
		{
			get => m_columns;
			set => UpdateProperty(ref m_columns, value);
		}

		public ObservableCollection<BentoBoxProperties> Boxes { get; }

		public RelayCommand OkCommand { get; }
	}
}
