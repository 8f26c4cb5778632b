using ZallaRen.WpfClient.Controls;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
	/// <summary>
	/// Interaction logic for CreateVariableDialog.xaml
	/// </summary>
	public partial class CreateVariableDialog : Dialog
	{
		public CreateVariableDialog()
		{
			InitializeComponent();
		}
	}
}
