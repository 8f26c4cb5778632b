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
	Error,
	Exclamation,
	Shield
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

/// <summary>
/// A dialog in the form of a task dialog: a dialog view whose XAML gives its own content, or,
/// through <see cref="ShowTaskDialog"/>, a message (<see cref="Window.Content"/>) under a
/// <see cref="Header"/> with the <see cref="StandardButtons"/> below it.
/// </summary>
public class TaskDialog : Dialog
{
	public TaskDialog()
	{
		ResizeMode = ResizeMode.NoResize;
		SizeToContent = SizeToContent.WidthAndHeight;
	}

	public object? Header { get; set; }

	public TaskDialogButton StandardButtons { get; set; }

	/// <summary>
	/// Lays out the header, the message and the button, and shows the dialog modally.
	/// </summary>
	public bool? ShowTaskDialog()
	{
		var panel = new System.Windows.Controls.StackPanel { Margin = new Thickness(12), MaxWidth = 600 };
		if (Header != null)
			panel.Children.Add(new System.Windows.Controls.TextBlock { Text = Header.ToString(), FontWeight = FontWeights.Bold, FontSize = 14, Margin = new Thickness(0, 0, 0, 8) });

		panel.Children.Add(Content as UIElement ?? new System.Windows.Controls.TextBlock { Text = Content?.ToString(), TextWrapping = TextWrapping.Wrap });

		if (StandardButtons != TaskDialogButton.None)
		{
			var button = new System.Windows.Controls.Button
			{
				Content = StandardButtons == TaskDialogButton.Ok ? "OK" : StandardButtons.ToString(),
				MinWidth = 75,
				Margin = new Thickness(0, 12, 0, 0),
				HorizontalAlignment = HorizontalAlignment.Right,
				IsDefault = StandardButtons == TaskDialogButton.Ok,
				IsCancel = true,
			};
			button.Click += (s, e) => Close(StandardButtons == TaskDialogButton.Ok);
			panel.Children.Add(button);
		}

		Content = panel;
		return ShowDialog();
	}
}
