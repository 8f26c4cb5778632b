/*
 * Marker attribute without data for a property; it can be applied only once per property and is
 * inherited by overrides.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties
{
    [AttributeUsage(AttributeTargets.Property,
       AllowMultiple = false, Inherited = true)]
    [SuppressMessage("Microsoft.Design", "CA1019")]
    [SuppressMessage("Microsoft.Usage", "CA2243")]
    public sealed class ManuscriptChannelsPropertyAttribute : Attribute
    {
    }
}
