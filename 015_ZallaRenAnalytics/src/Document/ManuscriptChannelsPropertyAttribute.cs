using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Indicates that its property declares how many channels
    /// (in 1D, 2D, 3D & 4D configurations) there are in the series.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property,
     AllowMultiple = false,
     Inherited = true)]
    public sealed class ManuscriptChannelsPropertyAttribute : Attribute
    {
    }
}
