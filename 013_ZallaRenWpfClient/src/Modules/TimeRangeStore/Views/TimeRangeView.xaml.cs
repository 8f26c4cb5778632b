using System.Windows;
using System.Windows.Input;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.TimeRangeStore.ViewModel;

namespace ZallaRen.WpfClient.Modules.TimeRangeStore.Views
{
	/// <summary>
	/// The load and save dialog of time ranges; the name field shows only for saving.
	/// </summary>
	public sealed partial class TimeRangeView : Dialog, IDialogView<TimeRangeViewModelBase>
	{
		public TimeRangeView()
		{
			InitializeComponent();
		}

		public TimeRangeViewModelBase Model
		{
			get => (TimeRangeViewModelBase)DataContext;
			set
			{
				DataContext = value;
				ExportNamePanel.Visibility = value is ExportTimeRangeViewModel ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		private void HandleFileDoubleClick(object sender, MouseButtonEventArgs e)
		{
			Model?.HandleDoubleClickCommand.Execute(FileList.SelectedItem);
		}
	}
}
