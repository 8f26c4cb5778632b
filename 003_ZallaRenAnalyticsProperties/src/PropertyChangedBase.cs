using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZallaRen.AnalyticsProperties;

/// <summary>
/// Defines a base class for objects whose state can change over time.
/// </summary>
public abstract class PropertyChangedBase : ObservableObject
{
    /// <summary>
    /// Updates the value of the specified field and raises the <see cref="PropertyChanged"/> event
    /// </summary>
    /// <typeparam name="T">The field and value type</typeparam>
    /// <param name="storage">The field reference</param>
    /// <param name="value">The new value</param>
    /// <param name="propertyName">The name of the property</param>
    /// <returns>True if the new value for the field differed from the old value; otherwise false.</returns>
    public bool UpdateProperty<T>(
        ref T storage,
        T value,
        [CallerMemberName] string? propertyName = null)
        => SetProperty(ref storage, value, propertyName);

    /// <summary>
    /// Updates the value of the specified field and raises the <see cref="PropertyChanged"/> event
    /// </summary>
    /// <typeparam name="T">The field and value type</typeparam>
    /// <param name="storage">The field reference</param>
    /// <param name="value">The new value</param>
    /// <param name="equalityComparer">Equality comparer`1 for comparing old and new values</param>
    /// <param name="propertyName">The name of the property</param>
    /// <returns>True if the new value for the field differed from the old value; otherwise false.</returns>
    public bool UpdateProperty<T>(
        ref T storage,
        T value,
        Func<T, T, bool> equalityComparer,
        [CallerMemberName] string? propertyName = null)
        => SetProperty(ref storage, value, new ZallaRen.Common.Utilities.DelegatedEqualityComparer<T>(equalityComparer), propertyName);

    /// <summary>
    /// Observes changes of property in this instance
    /// </summary>
    /// <param name="propertyName">Specifies which the action will be applied.
    /// <see cref="PropertyChangedEventArgs.PropertyName"/>
    /// </param>
    /// <param name="action">Specifies what a task to execute when the property value has been changed.</param>
    public void Observe(string propertyName, Action action)
    {
        // The observer map is created on first use, so objects that never call Observe carry no
        // dictionary.
        m_observers ??= new Dictionary<string, List<Action>>();

        // Several actions may be registered for one property name; they run in registration order
        // and duplicates are kept, so registering the same action twice runs it twice.
        if (m_observers.TryGetValue(propertyName, out var list))
        {
            list.Add(action);
        }
        else
        {
            m_observers.Add(propertyName, new List<Action>(capacity: 1) { action });
        }
    }

    /// <summary>
    /// Registers the binding property to target properties.
    /// If any target properties are changed, the bind property will be changed according to the specified property name.
    /// </summary>
    /// <param name="propertyName">Specifies the binding property name.</param>
    /// <param name="depehntdebsys">Specifies the target properties as dependency of the binding property.</param>
    public void DependsPropertyOn(string propertyName, params string[] depehntdebsys)
    {
        // Each dependency gets its own observer, so a change to any listed property raises a
        // notification for the bound property.
        foreach (var str in depehntdebsys)
        {
            var localStr = str;

            // A dependency cycle (A depends on B and B on A) recurses without end, because each
            // notification triggers the other.
            Observe(localStr, () =>
            {
                OnPropertyChanged(propertyName);
            });
        }
    }

    /// <summary>
    /// Listeners of PropertyChanged are told first, and observers registered through Observe run
    /// afterwards for the same property name.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        // Notifications with a null name (an "all properties changed" signal) never reach
        // observers, since only exact name matches are looked up.
        if (m_observers is not null && e.PropertyName is not null && m_observers.TryGetValue(e.PropertyName, out var actions))
        {
            // The list is copied so an action that registers further observers for the same name
            // does not modify the list while it is being enumerated.
            var actionsCopy = new List<Action>(actions);

            foreach (var action in actionsCopy)
            {
                action();
            }
        }
    }

    private Dictionary<string, List<Action>>? m_observers;
}
