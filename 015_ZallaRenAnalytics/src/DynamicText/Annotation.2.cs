/*
 * A sealed record of one annotation. It holds an optional point in time, an index, a property
 * name, comment, sample and sample comment, and an internal PropertyValue. Only code in the same
 * assembly can set these.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Analytics.DynamicText.PropertyValues;

namespace ZallaRen.Analytics.DynamicText;

public sealed class Annotation
{
    public PointInTime? PointInTime { get; internal set; }
    public int? Index { get; internal set; }
    public string? PropertyName { get; internal set; }
    public string? PropertyComment { get; internal set; }
    public string? PropertySample { get; internal set; }
    public string? PropertySampleComment { get; internal set; }
    internal PropertyValue Value { get; set; }
}
