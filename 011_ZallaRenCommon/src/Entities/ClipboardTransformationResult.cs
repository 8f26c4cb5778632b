namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// What an <c>IClipboardToObservationTransformer</c> makes of the clipboard's data for the
    /// series editor; its callers read no member of it yet.
    /// </summary>
    public sealed class ClipboardTransformationResult
    {
    }
}
