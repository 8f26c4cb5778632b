/*
 * Marks presentation-only properties, inherited by overrides; PropertyChangeListener does not
 * watch them.
 */
namespace ZallaRen.Analytics.Document
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PresentationPropertyAttribute : Attribute
    {
        public bool IsNested { get; set; }
    }
}
