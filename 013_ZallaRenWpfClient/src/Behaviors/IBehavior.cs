/*
 * Attaches a behavior to one WPF element and later detaches it.
 */
using ZallaRen.WpfClient.Infrastructure;
using System.Windows;

namespace ZallaRen.WpfClient.Behaviors
{
    public interface IBehavior
    {
        void Attach(DependencyObject element);
        /// <summary>
        /// Detach takes no element, so an implementation has to keep the one passed to Attach.
        /// </summary>
        void Detach();
    }
}
