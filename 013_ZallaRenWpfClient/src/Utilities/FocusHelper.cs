using System.Windows;
using System.Windows.Input;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Makes the focused control give up the keyboard focus for a moment and take it back, so that
	/// an edit still pending in it (a binding that updates on lost focus) is written to its source
	/// before a command such as save or close reads the document.
	/// </summary>
	public static class FocusHelper
	{
		public static void TriggerFocusChange(DependencyObject? scope)
		{
			if (Keyboard.FocusedElement is not IInputElement focused)
				return;
			if (scope != null && focused is DependencyObject element && FocusManager.GetFocusScope(element) is { } elementScope)
				FocusManager.SetFocusedElement(elementScope, null);
			Keyboard.ClearFocus();
			Keyboard.Focus(focused);
		}
	}
}
