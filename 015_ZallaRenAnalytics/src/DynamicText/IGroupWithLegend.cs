/*
 * A dynamic text group that also carries a key and its legend items.
 */
using System.Collections.Generic;

namespace ZallaRen.Analytics.DynamicText
{
    public interface IGroupWithLegend : IDynamicTextGroup
    {
        object Key { get; }
        IReadOnlyCollection<IDynamicTextItem> LegendItems { get; }
    }
}
