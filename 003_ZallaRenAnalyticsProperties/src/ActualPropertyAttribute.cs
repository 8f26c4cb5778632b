namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Attribute used to declare which template property the actual property
    /// is based on.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ActualPropertyAttribute : System.Attribute
    {
        /// <summary>
        /// Constructor (used if actual property and template have the same name)
        /// </summary>
        public ActualPropertyAttribute(string templateName)
        {
            // TemplateName stays null when the parameterless constructor is used, so PropertyName
            // must be set in that case.
            TemplateName = templateName;
        }

        /// <summary>
        /// Constructor (used if actual property name differs from template)
        /// </summary>
        public ActualPropertyAttribute()
        {
        }

        /// <summary>
        /// Get the template property name.
        /// </summary>
        public string TemplateName { get; }

        /// <summary>
        /// Get or set the property name. If not set the property name
        /// is taken from the TemplateName.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Get or set the custom use property. Set to null in order not to generate any
        /// custom use property.
        /// </summary>
        public string UseCustomName { get; set; }

        /// <summary>
        /// Get or set a value indicating that no use custom setter should be generated. If
        /// set to true then it is expected the use custom setter is
        /// declared explicitly in the partial class.
        /// </summary>
        public bool NoUseCustomSetter { get; set; }

        /// <summary>
        /// Get or set the group attribute. Set this to propagate to the MetaProperties class to
        /// get the access to the generated static meta properties. If not
        /// set (null or empty) the group defaults to the actual property class group.
        /// </summary>
        public string Group { get; set; }
    }
}
