using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Indicates to the manuscript enumerator
    /// that this property corresponds to the
    /// channel data identifier.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property,
     AllowMultiple = false,
     Inherited = true)]
    public sealed class ManuscriptChannelIdPropertyAttribute : Attribute
    {
    }
}
