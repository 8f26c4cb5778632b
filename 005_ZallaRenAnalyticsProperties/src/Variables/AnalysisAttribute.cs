using System;

namespace ZallaRen.AnalyticsProperties.Variables
{
    /// <summary>
    /// Marks a class as part of the analyses' properties, beside <see cref="ManuscriptAttribute"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class AnalysisAttribute : Attribute
    {
    }
}
