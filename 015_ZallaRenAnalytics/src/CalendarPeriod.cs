/*
 * Calendar periods; the default zero is Annual, while None comes last at eight.
 */
namespace ZallaRen.Analytics
{
    public enum CalendarPeriod
    {
        Annual,
        Semiyearly,
        Quarterly,
        Monthly,
        Weekly,
        Daily,
        Irregular,
        NonPeriodic,
        None
    }
}
