/*
 * Holds the details of one replaced placeholder: its point in time, an optional index, and the
 * property's name and sample with their comments. The setters are internal, so only this assembly
 * fills it, and the underlying value object stays hidden from outside callers.
 */
namespace ZallaRen.Analytics.DynamicText
{
    using ZallaRen.Analytics.DynamicText.PropertyValues;
    using ZallaRen.Common.Entities;

    /// <summary>
    /// Metadata with information about replaced placeholders in text
    /// </summary>
    public sealed class Annotation
    {
        public PointInTime PointInTime { get; internal set; }

        public int? Index { get; internal set; }

        public string PropertyName { get; internal set; }

        public string PropertyComment { get; internal set; }

        public string PropertySample { get; internal set; }

        public string PropertySampleComment { get; internal set; }

        internal PropertyValue Value { get; set; }
    }
}
