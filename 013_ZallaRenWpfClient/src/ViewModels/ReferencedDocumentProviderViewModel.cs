namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Handed to the views that show series (search, series information, recent expressions) for
    /// the documents that refer to them; those views read no member of it yet.
    /// </summary>
    public sealed class ReferencedDocumentProviderViewModel
    {
    }
}
