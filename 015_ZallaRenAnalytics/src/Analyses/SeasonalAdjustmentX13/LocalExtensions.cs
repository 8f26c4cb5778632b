/*
 * Exposes the list settings bag of any object by casting it to the X-13 common data type; an
 * object of another type throws on the cast.
 */
using System.Collections.Concurrent;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public static class LocalExtensions
    {
        public static ConcurrentBag<X13ListSettings> ListSettings(this object o) => ((SeasonalAdjustmentX13Analysis.X13CommonData)o).ListSettings;
    }
}
