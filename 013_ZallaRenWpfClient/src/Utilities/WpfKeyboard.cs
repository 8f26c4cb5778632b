using System.Windows.Input;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// The keyboard as WPF sees it.
	/// </summary>
	public sealed class WpfKeyboard : IKeyboard
	{
		public ModifierKeys Modifiers => Keyboard.Modifiers;
	}
}
