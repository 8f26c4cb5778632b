namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Defines how string attribute values are rendered in the display, e.g., as working links.
    /// </summary>
    public enum LinkType
    {
        /// <summary>
        /// No links are generated.
        /// </summary>
        None = 0,

        /// <summary>
        /// The value is a URL that should be made a link, displaying a general globe symbol.
        /// </summary>
        Url = 1,

        /// <summary>
        /// The value is an email address that should be made a link, displaying an envelope symbol.
        /// </summary>
        Email = 2,

        /// <summary>
        /// This is a file path, possibly network path, that should be rendered as link, displaying a folder symbol.
        /// </summary>
        FilePath = 3,

        /// <summary>
        /// The value is a web server relative according path whose leaf name ends in an extension that identifies a MIME type 
        /// that a web browser can typically display natively. This should be rendered as link rendering an appropriate 
        /// symbol for the document type.
        /// </summary>
        ServerDocPath = 4
    }
}
