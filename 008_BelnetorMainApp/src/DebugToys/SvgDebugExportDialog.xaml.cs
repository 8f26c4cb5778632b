namespace Belnetor.MainApp.DebugToys
{
  using ZallaRen;
  using ZallaRen.WpfClient.Controls;

  /// <summary>
  /// A dialog for showing a log of SVG generation
  /// </summary>
  public sealed partial class SvgDebugExportDialog
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SvgDebugExportDialog"/> class.
    /// </summary>
    /// <param name="resolver">The application resolver.</param>
    public SvgDebugExportDialog(IResolver resolver)
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Handler wired from the dialog markup's Closed event.
    /// </summary>
    private void Dialog_Closed(object sender, System.EventArgs e)
    {
    }
  }
}
