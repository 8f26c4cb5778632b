/*
 * Trigger periods Daily, Weekly and Monthly, fixed at the values 0, 1 and 2.
 */
namespace ZallaRen.DataRelease
{
    public enum ReleaseTriggerType
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2
    }
}
