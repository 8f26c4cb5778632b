namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    /// <summary>
    /// Remains cached in the cache folder as an xml file. Can
    /// be used to restore the state after quitting and restarting
    /// the program.
    /// </summary>
    /// <param name="EmbeddedDataXml">The xml of the Spreadsheet or whatever other object.</param>
    public record AssetDocument(
        string EmbeddedDataXml);

    /// <summary>
    /// Holds input data as xml, the same way AssetDocument holds embedded data.
    /// </summary>
    public record AssetInput(
        string InputDataXml);
}
