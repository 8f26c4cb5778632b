using System;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// A suggestive hint as to the presentation method to be used for properties of this kind, i.e. a grid in some UI
    /// for a specific item, or a flat property list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PresentationPropertyAttribute : Attribute
    {
        /// <summary>
        /// <c>true</c> if the property pattern should be nested in the presentation.
        /// </summary>
        public bool IsNested { get; set; }
    }
}
