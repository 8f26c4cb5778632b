using System;

namespace Belnetor.MainApp
{
	public sealed class EntryPoint
	{
		[STAThread]
		public static void Main(string[] args)
		{
			// This allows us to control when the Run method is actually called.
			Framework.SingleInstanceEntryPoint.Run<App>(args, app => {
				app.InitializeComponent();
				app.Run();
			});
		}
	}
}
