/*
 * Records where a named series' result lives: analysis, channel, stored entity.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.CalculatedSeries;

public partial class CalculatedSeriesDataModel
{
    public sealed record CalculatedSeriesInfo(Guid AnalysisId, string ChannelId, IEntity Entity);
}
