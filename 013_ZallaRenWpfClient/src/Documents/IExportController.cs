namespace ZallaRen.WpfClient.Documents {
  /// <summary>
  /// Indicates that the model has export functionality
  /// </summary>
  public interface IExportController {
    /// <summary>
    /// Runs the model's export.
    /// </summary>
    void Export();
  }
  /// <summary>
  /// Indicates that the model can export an image
  /// </summary>
  public interface IImageExportController {
    /// <summary>
    /// Exports the view as an image.
    /// </summary>
    void ExportImage();
  }
}
