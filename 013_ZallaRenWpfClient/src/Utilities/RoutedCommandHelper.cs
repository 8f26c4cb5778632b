using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// Holds the routed commands that an <see cref="ICommandTarget"/> handles, each with its
    /// handler, and answers the target's calls for them: a command with a handler can execute, and
    /// executing it runs the handler with the command parameter. Other commands are left unhandled
    /// for the next target. With a child target, the commands that it has no handler for go to
    /// the child of the moment (when that is an <see cref="ICommandTarget"/>).
    /// </summary>
    public sealed class RoutedCommandHelper : ICommandTarget
    {
        private readonly Dictionary<ICommand, Action<object?>> m_handlers = new();
        private readonly Dictionary<ICommand, Func<object?, bool>> m_canExecute = new();
        private readonly Func<object?>? m_childTarget;

        public RoutedCommandHelper()
        {
        }

        public RoutedCommandHelper(Func<object?> childTarget)
        {
            m_childTarget = childTarget;
        }

        private ICommandTarget? Child => m_childTarget?.Invoke() as ICommandTarget;

        public void AddHandler(ICommand command, Action<object?> handler)
        {
            m_handlers[command] = handler;
            m_canExecute.Remove(command);
        }

        /// <summary>
        /// The command can execute when canExecute says so for the command parameter.
        /// </summary>
        public void AddHandler(ICommand command, Action<object?> handler, Func<object?, bool> canExecute)
        {
            m_handlers[command] = handler;
            m_canExecute[command] = canExecute;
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
            Child?.PreviewExecute(e);
        }

        public void Execute(ExecutedRoutedEventArgs e)
        {
            if (e.Handled)
                return;

            if (!m_handlers.TryGetValue(e.Command, out var handler))
            {
                Child?.Execute(e);
                return;
            }

            e.Handled = true;
            handler(e.Parameter);
        }

        public void CanExecute(CanExecuteRoutedEventArgs e)
        {
            if (e.Handled)
                return;

            if (!m_handlers.ContainsKey(e.Command))
            {
                Child?.CanExecute(e);
                return;
            }

            e.CanExecute = !m_canExecute.TryGetValue(e.Command, out var canExecute) || canExecute(e.Parameter);
            e.Handled = true;
        }
    }
}
