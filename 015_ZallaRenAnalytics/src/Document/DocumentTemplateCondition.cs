namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Defines the conditions for when a template should be executed.
    /// Generally, these conditions are matched by the current state and
    /// the execute type of the template.
    /// </summary>
    public enum DocumentTemplateCondition
    {
        /// <summary>
        /// The template will always be executed.
        /// </summary>
        Always,

        /// <summary>
        /// The template will only be executed when the new fields are
        /// added to the undo group.
        /// </summary>
        FirstAdd,

        /// <summary>
        /// The template will only be executed if it is not the first series added.
        /// </summary>
        SubsequentAdds,

        /// <summary>
        /// The template will be executed if the primary series changes.
        /// </summary>
        PrimaryChanged,
    }
}
