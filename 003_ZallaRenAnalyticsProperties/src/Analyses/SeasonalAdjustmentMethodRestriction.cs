/*
 * Binds the generic enum restriction to the seasonal adjustment method enumeration and adds no
 * members.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses
{
   public sealed class SeasonalAdjustmentMethodRestriction : EnumRestriction<SeasonalAdjustment.SeasonalAdjustmentMethod>
   {
   }
}
