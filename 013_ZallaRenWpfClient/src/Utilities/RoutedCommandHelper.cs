using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// Holds the routed commands that an <see cref="ICommandTarget"/> handles, each with its
    /// handler, and answers the target's calls for them: a command with a handler can execute, and
    /// executing it runs the handler with the command parameter. Other commands are left unhandled
    /// for the next target.
    /// </summary>
    public sealed class RoutedCommandHelper : ICommandTarget
    {
        private readonly Dictionary<ICommand, Action<object?>> m_handlers = new();

        public void AddHandler(ICommand command, Action<object?> handler)
        {
            m_handlers[command] = handler;
        }

        public void AddHandler<T>(ICommand command, Action<T> handler)
        {
            AddHandler(command, parameter => handler((T)parameter!));
        }

        /// <summary>
        /// The helper claims commands only in <see cref="Execute"/>, so a preview passes every
        /// command on.
        /// </summary>
        public void PreviewExecute(ExecutedRoutedEventArgs e)
        {
        }

        public void Execute(ExecutedRoutedEventArgs e)
        {
            if (e.Handled || !m_handlers.TryGetValue(e.Command, out var handler))
                return;

            e.Handled = true;
            handler(e.Parameter);
        }

        public void CanExecute(CanExecuteRoutedEventArgs e)
        {
            if (e.Handled || !m_handlers.ContainsKey(e.Command))
                return;

            e.CanExecute = true;
            e.Handled = true;
        }
    }
}
