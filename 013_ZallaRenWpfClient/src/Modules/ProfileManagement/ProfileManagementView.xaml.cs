/*
 * Dialog window whose Model is its DataContext. Close and OnClosing share m_reallyClose. A close
 * started by the user runs the model's CancelCommand once. A later Close(result) then only sets
 * DialogResult instead of closing again.
 */
using System.ComponentModel;
using System.Windows;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.ProfileManagement
{
	public partial class ProfileManagementView : Dialog, IProfileManagementView
	{
		private bool m_reallyClose;

		public ProfileManagementView()
		{
			InitializeComponent();
		}
	
		public ProfileManagementViewModel Model
		{
			get => DataContext as ProfileManagementViewModel;
			set => DataContext = value;
		}
	
		public override void Close( bool result )
		{
			bool saveReallyClose = m_reallyClose;
			m_reallyClose = true;
	
			DialogResult = result;
			// If OnClosing already set the flag, the window is already closing, so base.Close is
			// skipped.
			if( saveReallyClose == false )
				base.Close();
		}

		protected override void OnClosing( CancelEventArgs e )
		{
			base.OnClosing( e );

			// A close started by Close(result) skips CancelCommand here.
			if( m_reallyClose )
				return;

			m_reallyClose = true;
			Model?.CancelCommand.Execute( null );
		}
	}
}
