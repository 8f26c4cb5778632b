/*
 * Property attribute, allowed once per property and inherited by overrides, that carries three
 * settable options: a value-type flag, a default string and a style flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties
{
    [AttributeUsage(AttributeTargets.Property,
       AllowMultiple = false, Inherited = true)]
    [SuppressMessage("Microsoft.Design", "CA1019")]
    [SuppressMessage("Microsoft.Usage", "CA2243", Justification = "Skip.")]
    public sealed class ManuscriptNestedPropertyAttribute : Attribute
    {
        public bool TreatAsValueType { get; set; }

        public string Default { get; set; }

        public bool IsStyle { get; set; }
    }
}
