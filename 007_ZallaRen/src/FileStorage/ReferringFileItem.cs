using ZallaRen.Common;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// A document that refers to a stored item (a list, a document or a folder's content): where
    /// it is stored and how it is described. <see cref="SourceDocument"/> is null when the
    /// referrer can no longer be reached.
    /// </summary>
    public sealed class ReferringFileItem
    {
        public ReferringFileItem(Mri sourceDocument, string sourceDocumentDescription)
        {
            SourceDocument = sourceDocument;
            SourceDocumentDescription = sourceDocumentDescription;
        }

        public Mri SourceDocument { get; }

        public string SourceDocumentDescription { get; }
    }
}
