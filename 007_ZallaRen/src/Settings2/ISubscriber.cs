using System.Threading.Tasks;

namespace ZallaRen.Settings2
{
    /// <summary>
    /// Contravariant in T, so a subscriber for a base settings type can also be notified about
    /// derived settings types.
    /// </summary>
    public interface ISubscriber<in T>
    {
        /// <summary>
        ///     Notifies the subscriber with the updated version of the specified settings.
        ///     DO NOT RETURN `AsyncBase.UnobservedTask`. Weird things happen
        /// </summary>
        /// <param name="setting">The settings that have changed and need to be subscribed</param>
        Task NotifyChanged(T setting);
    }
}
