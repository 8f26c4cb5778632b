/*
 * Read-only search options: whether discontinued series are included, an optional calendar
 * frequency and a region.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Browse.TreeModel
{
   public interface ISearchFilter
   {
      bool IncludeDiscontinuedSeries { get; }

      SeriesCalendarFrequency? FrequencyFilter { get; }

      string RegionFilter { get; }
   }
}
