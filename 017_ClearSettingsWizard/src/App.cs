/*
 * Runs the bootstrapper, which builds the shell window. It then shows that window modally, or
 * activates it if it is already visible.
 */
namespace ClearSettingsWizard
{
    using System.Windows;

    public partial class App : Application
    {
        private Bootstrapper m_bootstrapper;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            this.m_bootstrapper = new Bootstrapper();
            this.m_bootstrapper.Run();

            if (MainWindow.Visibility != Visibility.Visible)
                MainWindow.ShowDialog();
            else
                MainWindow.Activate();
        }
    }
}
