namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Describes a template or block of property settings that can
    /// be applied to a manuscript to customise the results.
    /// </summary>
    public interface IPropertyTemplate
    {
        /// <summary>
        /// Settable, so a template can be renamed after it is created.
        /// </summary>
        string Name { get; set; }
    }
}
