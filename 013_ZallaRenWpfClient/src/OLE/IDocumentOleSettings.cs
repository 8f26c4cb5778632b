namespace ZallaRen.WpfClient.OLE
{
    /// <summary>
    /// OLE document rendering settings.
    /// </summary>
    public interface IDocumentOleSettings
    {
        /// <summary>
        /// Used to mimic the behavior of IE 10.0.1 (when used as explicit IE version in browser emulation mode).
        /// </summary>
        bool UseMetafilePrinterDC { get; set; }
    }
}
