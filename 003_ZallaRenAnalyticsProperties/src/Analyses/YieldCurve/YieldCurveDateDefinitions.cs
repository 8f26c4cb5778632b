/*
 * Holds yield curve date definitions as a get-only observable collection that the store maps one
 * element per channel.
 */
using ZallaRen.Common.Entities;
using System.Collections.ObjectModel;

namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
    public partial class YieldCurveDateDefinitions: PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public new ObservableCollection<YieldCurveDateDefinition> Dates { get; } = new ObservableCollection<YieldCurveDateDefinition>();
    }
}
