/*
 * Lists four adjustment kinds; Standard is zero and so the default value.
 */
namespace ZallaRen.Analytics
{
    public enum AdjustmentType
    {
        Standard,
        Interim,
        Revised,
        Preliminary
    }
}
