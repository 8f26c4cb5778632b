/*
 * Looks up a Series by primary name in the Try style, with a bool result plus an out value.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.QualityControl
{
    public interface IInMemorySeriesProvider
    {
        bool TryGetSeries(string primaryName, out Series series);
    }
}
