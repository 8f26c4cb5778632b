/*
 * Code-behind for the tool's task-dialog window. Escape closes it, and a single command-line
 * argument is passed to the view-model, which can run an action and close the window.
 */
namespace ClearSettingsWizard
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    using ZallaRen.WpfClient;
    using ZallaRen.WpfClient.Controls;

    public partial class Shell : TaskDialog, IView<ShellViewModel>
    {
        public Shell()
        {
            this.InitializeComponent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!e.Handled && e.Key == Key.Escape && !AccessKeyManager.IsKeyRegistered(this, "\u001B"))
            {
                this.Close();
                e.Handled = true;
            }
        }

        public ShellViewModel Model
        {
            get => this.DataContext as ShellViewModel;
            set => this.DataContext = value;
        }

        private void ShellLoaded(object sender, RoutedEventArgs e)
        {
            var args = Environment.GetCommandLineArgs();
            // Index 0 is the program path, so a length of 2 means exactly one user argument; true
            // means the action already ran.
            if (args.Length == 2)
            {
                var arg1 = args[1];
                if (this.Model.StartupCommand(arg1))
                {
                    this.Close();
                }
            }
        }
    }
}
