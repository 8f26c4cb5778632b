/*
 * Marker attribute with no data that tags a class; it can be applied at most once per class.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties
{
    [AttributeUsage(AttributeTargets.Class,
       AllowMultiple = false)]
    [SuppressMessage("Microsoft.Design", "CA1019")]
    [SuppressMessage("Microsoft.Usage", "CA2243")]
    public sealed class ManuscriptGeneratorAttribute : Attribute
    {
    }
}
