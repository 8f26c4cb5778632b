/*
 * Marker attribute with no data that tags a property, at most once per property, and is inherited
 * by overrides.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties
{
    [AttributeUsage(AttributeTargets.Property,
       AllowMultiple = false, Inherited = true)]
    [SuppressMessage("Microsoft.Design", "CA1019")]
    [SuppressMessage("Microsoft.Usage", "CA2243")]
    public sealed class ManuscriptChannelIdPropertyAttribute : Attribute
    {
    }
}
