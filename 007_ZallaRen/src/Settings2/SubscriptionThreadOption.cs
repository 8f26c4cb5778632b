// ReSharper disable once CheckNamespace

namespace ZallaRen.Settings2
{
    /// <summary>
    /// Chooses whether change notifications are delivered on a background thread or the foreground
    /// thread.
    /// </summary>
    public enum SubscriptionThreadOption
    {
        BackgroundThread,
        ForegroundThread
    }
}
