/*
 * Pairs a window view with a state object and a configuration name. TView is covariant, so a view
 * model typed with a derived view can be used where a base view is expected.
 */
using ZallaRen.WpfClient;
using System.Runtime.CompilerServices;

namespace ZallaRen.WpfClient
{
    public interface IWindowViewModel<out TView, TState> where TView : IWindowView
    {

        TView View { get; }

        string ConfigurationName { get; }

        TState State { get; set; }

    }
}
