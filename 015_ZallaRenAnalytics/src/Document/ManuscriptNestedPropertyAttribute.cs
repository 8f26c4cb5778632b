using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Defines that property contains nested properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property,
     AllowMultiple = false,
     Inherited = true)]
    public sealed class ManuscriptNestedPropertyAttribute : Attribute
    {
        /// <summary>
        /// Treat as value type container if true. Quotes only the top level.
        /// </summary>
        public bool TreatAsValueType { get; set; }
        /// <summary>
        /// Property's default value.
        /// </summary>
        public string Default { get; set; }
        /// <summary>
        /// Property is a style property.
        /// </summary>
        public bool IsStyle { get; set; }
    }
}
