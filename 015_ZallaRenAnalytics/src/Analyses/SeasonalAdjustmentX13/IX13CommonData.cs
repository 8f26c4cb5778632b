using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

/// <summary>
/// The X13 analysis' internal settings as the views read them: the holiday regressors offered.
/// </summary>
public interface IX13CommonData
{
   IReadOnlyCollection<HolidayRegressorInformation> Holidays { get; }
}
