/*
 * Base class for objects that announce property changes. Setters call UpdateProperty, which stores
 * a value only when it differs and then raises PropertyChanged through OnPropertyChanged.
 * OnPropertyChanged then runs any callbacks registered with Observe for that property name, after
 * the event handlers. LoadPropertyAsync awaits a loader, stores its result and raises the same
 * notification, passing failures to an optional error sink.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZallaRen.Utilities.Async;
using ZallaRen.Common;

namespace ZallaRen.Utilities
{
    public abstract class PropertyChangedBase : INotifyPropertyChanged
    {
        public bool UpdateProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
        {
            // Uses default equality, so for reference types without an equality override, a new
            // but equal object still counts as a change.
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        /// <summary>
        /// Update the specified property field checking if if it has actually change by using the <paramref name="equalityComparer"/> function.
        /// </summary>
        public bool UpdateProperty<T>(ref T storage, T value, Func<T, T, bool> equalityComparer, [CallerMemberName] string? propertyName = null)
        {
            if (equalityComparer(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        /// <summary>
        /// Being async void, callers cannot await this or observe its exceptions, so every failure
        /// from the loader, setStorage or the notification is handled by the catch below.
        /// </summary>
        public async void LoadPropertyAsync<T>(Action<T> setStorage, Func<Task<T>> loadValue, IErrorSink? errorSink, [CallerMemberName] string? propertyName = null)
        {
            TaskUtilities.VerifyAccess();
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the storage write and
                // notification run back on the context that VerifyAccess checked.
                setStorage(await loadValue().ConfigureAwait(true));
                OnPropertyChanged(propertyName);
            }
            catch (Exception error)
            {
                // With no sink given, the error is silently dropped.
                errorSink?.ReportError(error, "Error loading property {0}", propertyName);
            }
        }

        public void Observe(string propertyName, Action action)
        {
            if (m_observers == null)
            {
                m_observers = new Dictionary<string, List<Action>>();
            }

            if (m_observers.TryGetValue(propertyName, out var actions))
            {
                actions.Add(action);
            }
            else
            {
                m_observers.Add(propertyName, new List<Action> { action });
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);

            // A null property name runs no observers, even though the event above was still
            // raised.
            if (m_observers == null || args.PropertyName == null)
            {
                return;
            }

            if (m_observers.TryGetValue(args.PropertyName, out var actions))
            {
                // Iterates over a copy so an action that calls Observe for the same name does not
                // change the list mid-loop; the newly added action first runs on the next
                // notification.
                foreach (var action in new List<Action>(actions))
                {
                    action();
                }
            }
        }

        private Dictionary<string, List<Action>>? m_observers;
    }
}
