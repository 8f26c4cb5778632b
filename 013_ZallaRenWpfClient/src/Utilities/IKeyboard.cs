/*
 * Reports the current keyboard modifiers as WPF ModifierKeys flags.
 */
using System.Windows.Input;

namespace ZallaRen.WpfClient.Utilities
{
    public interface IKeyboard
    {
        ModifierKeys Modifiers { get; }
    }
}
