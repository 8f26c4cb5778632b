// Stand-in for the Prism library (Prism.Commands): only the members that the parts call.
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// A command that runs a delegate and asks another whether it can run. CanExecuteChanged is
    /// raised on the synchronization context the command was created on.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext? m_synchronizationContext = SynchronizationContext.Current;
        private readonly List<PropertyObserver> m_observers = new();

        public event EventHandler? CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null)
                return;
            if (m_synchronizationContext != null && m_synchronizationContext != SynchronizationContext.Current)
                m_synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
            else
                handler(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object? parameter) => CanExecute(parameter);

        void ICommand.Execute(object? parameter) => Execute(parameter);

        protected abstract bool CanExecute(object? parameter);

        protected abstract void Execute(object? parameter);

        /// <summary>Raises CanExecuteChanged whenever the property named by the expression changes.</summary>
        protected void Observe(LambdaExpression propertyExpression)
        {
            // Observing the same property twice adds a second observer here, so one change raises
            // CanExecuteChanged twice, while Prism throws an ArgumentException for a property that
            // is already being observed.
            m_observers.Add(PropertyObserver.Create(propertyExpression.Body, RaiseCanExecuteChanged));
        }

        /// <summary>
        /// Follows a chain of properties such as () => A.B.C: a change of any link raises the
        /// callback, and the links below a changed one are followed on their new owner.
        /// </summary>
        private sealed class PropertyObserver
        {
            private readonly string m_propertyName;
            private readonly PropertyObserver? m_next;
            private readonly Action m_callback;
            private INotifyPropertyChanged? m_owner;

            private PropertyObserver(string propertyName, PropertyObserver? next, Action callback)
            {
                m_propertyName = propertyName;
                m_next = next;
                m_callback = callback;
            }

            public static PropertyObserver Create(Expression body, Action callback)
            {
                var members = new Stack<MemberInfo>();
                var node = body;
                while (node is MemberExpression member && member.Expression is not ConstantExpression)
                {
                    members.Push(member.Member);
                    node = member.Expression!;
                }

                if (node is not MemberExpression rootMember)
                    throw new NotSupportedException("Only property expressions can be observed.");
                members.Push(rootMember.Member);
                object root = ((ConstantExpression)rootMember.Expression!).Value!;

                // A captured local (a closure field) holds the owner of the first property.
                if (rootMember.Member is FieldInfo field)
                {
                    root = field.GetValue(root)!;
                    members.Pop();
                }

                PropertyObserver? chain = null;
                // The stack yields the root's property first; the chain is built from the deepest link up.
                foreach (var member in members.Reverse())
                    chain = new PropertyObserver(member.Name, chain, callback);
                chain!.Attach(root);
                return chain;
            }

            private void Attach(object? owner)
            {
                if (m_owner != null)
                    m_owner.PropertyChanged -= OnPropertyChanged;
                // An owner that does not implement INotifyPropertyChanged is silently not watched
                // in this stub, unlike Prism, which throws an InvalidOperationException for it; a
                // null owner is skipped in both.
                m_owner = owner as INotifyPropertyChanged;
                if (m_owner != null)
                    m_owner.PropertyChanged += OnPropertyChanged;
                m_next?.Attach(CurrentValue(owner));
            }

            private object? CurrentValue(object? owner) =>
                owner?.GetType().GetProperty(m_propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(owner);

            private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
            {
                if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != m_propertyName)
                    return;
                m_next?.Attach(CurrentValue(sender));
                m_callback();
            }
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action m_executeMethod;
        private readonly Func<bool> m_canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            m_executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            m_canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute() => m_executeMethod();

        public bool CanExecute() => m_canExecuteMethod();

        protected override void Execute(object? parameter) => Execute();

        protected override bool CanExecute(object? parameter) => CanExecute();

        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            Observe(propertyExpression);
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> m_executeMethod;
        private readonly Func<T, bool> m_canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        /// <summary>
        /// This stub accepts any T, unlike Prism, whose constructor throws an InvalidCastException
        /// when T is a value type other than Nullable.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            m_executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            m_canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute(T parameter) => m_executeMethod(parameter);

        public bool CanExecute(T parameter) => m_canExecuteMethod(parameter);

        protected override void Execute(object? parameter) => Execute(Convert(parameter));

        protected override bool CanExecute(object? parameter) => CanExecute(Convert(parameter));

        public DelegateCommand<T> ObservesProperty<TP>(Expression<Func<TP>> propertyExpression)
        {
            Observe(propertyExpression);
            return this;
        }

        // A null parameter becomes the default of T, so a value type parameter also accepts null.
        private static T Convert(object? parameter) => parameter == null ? default! : (T)parameter;
    }
}
