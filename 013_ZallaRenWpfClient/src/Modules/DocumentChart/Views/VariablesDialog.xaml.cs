namespace ZallaRen.WpfClient.Modules.DocumentChart.Views
{
    using ZallaRen.WpfClient.Controls;

    /// <summary>
    /// Interaction logic for VariablesDialog.xaml
    /// </summary>
    public partial class VariablesDialog : Dialog
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VariablesDialog"/> class.
        /// </summary>
        public VariablesDialog()
        {
            // Loads the XAML markup, which names the root element "Dialog".
            this.InitializeComponent();
        }

        #endregion
    }
}
