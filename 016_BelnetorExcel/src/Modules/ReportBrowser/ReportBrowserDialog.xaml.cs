/*
 * Dialog window whose view-model Model is stored as its WPF DataContext; reading Model yields null
 * when DataContext holds another type.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.Excel.Modules.ReportBrowser
{
	public sealed partial class ReportBrowserDialog : Dialog,
		IReportBrowserDialogView,
		IDialogView<ReportBrowserViewModel>
	{
		public ReportBrowserDialog()
		{
			InitializeComponent();
		}

		ReportBrowserViewModel IView<ReportBrowserViewModel>.Model
		{
			get => DataContext as ReportBrowserViewModel;
			set => DataContext = value;
		}
	}
}
