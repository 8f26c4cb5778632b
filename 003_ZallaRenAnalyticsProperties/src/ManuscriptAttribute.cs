using System;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Marks a class as part of the analysis manuscript, with a description of what it defines.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ManuscriptAttribute : Attribute
    {
        public ManuscriptAttribute()
        {
        }

        public ManuscriptAttribute(string description)
        {
            Description = description;
        }

        public string? Description { get; set; }
    }
}
