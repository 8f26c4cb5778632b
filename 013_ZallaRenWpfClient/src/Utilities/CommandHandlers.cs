using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// The routed commands that an activity or a document handles while it is the target, each
	/// with its execute and can-execute; a child target gets each command first.
	/// </summary>
	public sealed class CommandHandlers
	{
		private readonly Dictionary<ICommand, (Action<object?> Execute, Func<object?, bool>? CanExecute)> m_handlers = new();

		/// <summary>
		/// Without canExecute the command can always execute.
		/// </summary>
		public void Add(ICommand command, Action<object?> execute, Func<object?, bool>? canExecute)
		{
			m_handlers[command] = (execute, canExecute);
		}

		public void Execute(ICommandTarget? child, ExecutedRoutedEventArgs e)
		{
			child?.Execute(e);
			if (e.Handled || !m_handlers.TryGetValue(e.Command, out var handler))
				return;

			if (handler.CanExecute?.Invoke(e.Parameter) == false)
				return;

			e.Handled = true;
			handler.Execute(e.Parameter);
		}

		public void CanExecute(ICommandTarget? child, CanExecuteRoutedEventArgs e)
		{
			child?.CanExecute(e);
			if (e.Handled || !m_handlers.TryGetValue(e.Command, out var handler))
				return;

			e.CanExecute = handler.CanExecute?.Invoke(e.Parameter) ?? true;
			e.Handled = true;
		}
	}
}
