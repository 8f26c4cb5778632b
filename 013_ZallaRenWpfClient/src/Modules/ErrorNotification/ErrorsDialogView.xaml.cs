using ZallaRen.WpfClient.Controls;

namespace ZallaRen.WpfClient.Modules.ErrorNotification
{
	public sealed partial class ErrorsDialogView : Dialog, IErrorsDialogView
	{
		public ErrorsDialogView()
		{
			InitializeComponent();
		}

		public ErrorsDialogViewModel Model
		{
			get => (ErrorsDialogViewModel)DataContext;
			set => DataContext = value;
		}
	}
}
