using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Indicates to the manuscript enumerator
    /// that this type corresponds to a converter
    /// that is accessible to manuscripts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,
     AllowMultiple = false
     )]
    public sealed class ManuscriptGeneratorAttribute : Attribute
    {
    }
}
