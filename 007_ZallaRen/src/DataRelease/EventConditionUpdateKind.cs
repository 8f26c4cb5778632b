/*
 * Distinguishes new values, revised values and metadata updates.
 */
namespace ZallaRen.DataRelease
{
    public enum EventConditionUpdateKind
    {
        NewValue,
        RevisedValue,
        MetaDataUpdates
    }
}
