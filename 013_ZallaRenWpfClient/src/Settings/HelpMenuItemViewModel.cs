using System.Diagnostics;
using System.Reflection;
using System.Windows.Input;
using Prism.Commands;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Settings
{
	/// <summary>
	/// A help item of the server configuration as a menu or start page entry: a help topic goes
	/// to the Help command with the topic, a link opens in the browser, an internal item runs the
	/// application command that its argument names.
	/// </summary>
	public sealed class HelpMenuItemViewModel
	{
		public HelpMenuItemViewModel(HelpMenuItem item)
		{
			Title = item.Header;
			switch (item.Command)
			{
				case HelpMenuItemCommand.HelpTopic:
					Command = ApplicationCommands.Help;
					CommandParameter = item.Argument;
					break;
				case HelpMenuItemCommand.Link:
					Command = new DelegateCommand(() => Process.Start(new ProcessStartInfo(item.Argument) { UseShellExecute = true }));
					break;
				case HelpMenuItemCommand.Internal:
					Command = FindCommand(item.Argument);
					break;
			}
		}

		public string Title { get; }

		public ICommand? Command { get; }

		public object? CommandParameter { get; }

		private static ICommand? FindCommand(string name) =>
			new[] { typeof(CommonCommands), typeof(ApplicationCommands) }
				.Select(t => t.GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
					?? t.GetProperty(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null))
				.OfType<ICommand>()
				.FirstOrDefault();
	}

	public static class HelpMenuItemViewModelExtensions
	{
		public static IReadOnlyList<HelpMenuItemViewModel> ToViewModels(this IEnumerable<HelpMenuItem>? items) =>
			(items ?? Enumerable.Empty<HelpMenuItem>()).Select(i => new HelpMenuItemViewModel(i)).ToList();
	}
}
