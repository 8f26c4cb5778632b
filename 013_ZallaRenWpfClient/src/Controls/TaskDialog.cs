using System.Windows;
using System.Windows.Interop;

namespace ZallaRen.WpfClient.Controls;

/// <summary>
/// Zero values mean no icon and no button.
/// </summary>
public enum TaskDialogIcon
{
	None = 0,
	Information,
	Question,
	Warning,
	Error
}

public enum TaskDialogButton
{
	None = 0,
	Cancel,
	Close,
	Ok
}

/// <summary>
/// Which title bar buttons are disabled or shown.
/// </summary>
public enum WindowTitleButtonStyle
{
	Default,
	DisableMinimizeAndMaximize,
	ShowHelp,
	DisableMinimize,
	DisableMaximize
}
