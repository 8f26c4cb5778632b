namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Describes the action to take when a properties template is
    /// executed.
    /// </summary>
    public enum PropertiesTemplateAction
    {
        /// <summary>
        /// The name given is the name of a template application
        /// function to call.
        /// </summary>
        Named,
        
        /// <summary>
        /// Call the named template function once for each new
        /// series (also counting new entities and doc values) currently
        /// in the document.
        /// </summary>
        NewChannel,

        /// <summary>
        /// Call the named template function for each series already in
        /// the document with the corresponding name.
        /// </summary>
        NamedChannel,

        /// <summary>
        /// Call the named template function for each series name in the
        /// list whether or not they are currently in the document.
        /// </summary>
        ListChannel,
        
        /// <summary>
        /// Call the named template function for each series
        /// in the list given by name.
        /// </summary>
        ReplaceFirstListChannel,
    }
}
