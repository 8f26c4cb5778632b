using System.Collections.Generic;

namespace ZallaRen.Analytics.DynamicText
{
    /// <summary>
    /// When a class that is accessible from the expression gets indexed
    /// by the series it belongs to, it must implement this interface.
    /// </summary>
    public interface ILegendTarget
    {
        /// <summary>
        /// The objects this target is indexed by for its legend.
        /// </summary>
        IEnumerable<object> LegendSources { get; }
    }
}
