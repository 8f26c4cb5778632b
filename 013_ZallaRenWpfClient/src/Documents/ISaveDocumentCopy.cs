namespace ZallaRen.WpfClient.Documents;

/// <summary>
/// A document that can write a copy of itself, so that it can be sent while it is unsaved.
/// </summary>
public interface ISaveDocumentCopy
{
}
