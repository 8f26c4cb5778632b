using System;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Attribute used by the source generator to generate actual properties, i.e. based on a template type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class GenerateActualPropertiesAttribute : Attribute
    {
        /// <summary>
        /// Get or set the template type. This class property will dictate the functionality (IGeneratedApplyProperties and
        /// IGeneratedLoadRecord) of the actual properties class. If set to null then the behavior will be
        /// the same as ManuscriptPropertyBase.
        /// </summary>
        public Type TemplateType { get; set; }

        /// <summary>
        /// Get or set the group attribute. Set this to propagate to the MetaProperties class to
        /// get the access to the generated static meta properties.
        /// </summary>
        public string Group { get; set; }
    }
}
