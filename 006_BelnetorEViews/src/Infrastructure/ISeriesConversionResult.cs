/*
 * Exposes a converted Series, its target location, and whether the required meta attributes are
 * present.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities;

namespace Belnetor.EViews.Infrastructure
{
    public interface ISeriesConversionResult
    {
        bool HasRequiredMeta { get;  }

        string TargetLocation { get; }
        Series Series { get; }
    }
}
