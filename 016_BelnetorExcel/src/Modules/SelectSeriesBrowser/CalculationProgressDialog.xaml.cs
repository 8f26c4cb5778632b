using System;
using System.Windows;
using ZallaRen;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Interaction logic for CalculationProgressDialog.xaml
    /// </summary>
    public sealed partial class CalculationProgressDialog : Dialog, ICalculationProgressView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationProgressDialog"/> class.
        /// </summary>
        public CalculationProgressDialog()
        {
            InitializeComponent();
            // Calculations start only when the window has loaded, so the progress dialog is
            // visible before the work begins.
            Loaded += DialogLoaded;
        }

        /// <inheritdoc />
        CalculationProgressViewModel IView<CalculationProgressViewModel>.Model
        {
            get => DataContext as CalculationProgressViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// Handles the <see cref="FrameworkElement.Loaded"/> event by starting the calculations.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e"><see cref="RoutedEventArgs"/> describing the event.</param>
        private void DialogLoaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes before starting, so loading the window a second time cannot
            // start the calculations again.
            Loaded -= DialogLoaded;
            ((IView<CalculationProgressViewModel>)this).Model!.StartCalculations();
        }

        /// <inheritdoc />
        public void CloseDialog(bool? dialogResult)
        {
            // This can be called both when the calculations finish and on cancel; the visibility
            // check makes sure a window that is already closed is not closed again and does not
            // have its DialogResult set again.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (this.IsActive || this.IsVisible)
                {
                    DialogResult = dialogResult;
                    Close();
                }
            }));
        }

        /// <inheritdoc />
        public override bool AllowErrorNotification => false;
    }
}
