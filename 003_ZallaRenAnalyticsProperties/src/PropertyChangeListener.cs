/*
 * Watches an object graph and reports each change to one callback, together with the path that
 * leads to it. Listen calls Initialize on the root. Initialize recursively builds a tree of
 * listeners: a PropertyListener for each object that raises PropertyChanged and has attributed
 * properties, and a CollectionListener for each collection that raises CollectionChanged.
 * LoadProperties sorts a type's public properties by attribute once and caches the result in
 * static dictionaries, which every instance shares under one lock. When an event fires, the
 * listener walks up its Parent links to build the reported path, then rebuilds the part of the
 * tree below the changed property or collection item.
 */
using ZallaRen.Common.Extensions;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZallaRen.AnalyticsProperties;

/// <summary>
/// Allows listening to property changes in an object graph
/// </summary>
[SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
public class PropertyChangeListener
{
    /// <summary>
    /// The target is only null-checked here and is not stored; the listener tree is built
    /// afterwards by Initialize.
    /// </summary>
    private PropertyChangeListener(object target, Action<IReadOnlyList<string>, IReadOnlyList<object>, string, object?> callback)
    {
        ArgumentNullExceptionEx.ThrowIfNull(target);
        m_callback = callback ?? throw new ArgumentNullException(nameof(callback));
    }

    /// <summary>
    /// Listens to all reachable <see cref="INotifyPropertyChanged"/>.<see cref="INotifyPropertyChanged.PropertyChanged"/> events and
    /// reports to the supplied callback the property path of the change and the specific property changed. Property paths are either
    /// property names with slashes to denote object relationships or channel id names with slashes to denote object relationships (channel IDs are noted
    /// as a name/&lt;ChannelID.Id&gt; in the path. The callback may be called multiple times if more than one object generates a property changed
    /// notification in a single "transaction" for the path to it being distinct.
    /// </summary>
    /// <param name="target">The object to listen to</param>
    /// <param name="callback">The callback to receive a stack of ids and names for objects changed and a collection of the object instances along that change path.
    /// Also supplies the property name itself and the object that holds the property.</param>
    public static void Listen(
        object target,
        Action<IReadOnlyList<string>, IReadOnlyList<object>, string, object?> callback)
    {
        // The root listener is not returned, so its handlers stay subscribed through the targets'
        // own events and no caller can reach Disconnect.
        var listener = new PropertyChangeListener(target, callback);
        listener.Initialize(target);
    }

    /// <summary>
    /// Returns the listener built for target, or null when target is null, implements neither
    /// notification interface, or has no attributed properties. Parents pass that null to Connect,
    /// which ignores it.
    /// </summary>
    private Listener? Initialize(object target)
    {
        // The collection test comes first, so a type that raises both events, such as
        // ObservableCollection<T>, is watched only as a collection.
        if (target is INotifyCollectionChanged collection)
        {
            var listener = new CollectionListener(this, collection);

            // The collection must also implement IList, or this cast throws InvalidCastException.
            foreach (var c in (IList)collection)
            {
                listener.Connect(c, Initialize(c));
            }

            return listener;
        }
        else if (target is INotifyPropertyChanged notify)
        {
            // Children are built depth-first, before their parent's listener exists, so their
            // names and listeners are held here and wired up after the PropertyListener is
            // created.
            var connections = new List<(string PropertyName, Listener? Listener)>();
            string? childId = null;
            var properties = new List<PropertyInfo>();

            foreach (var kvp in LoadProperties(target.GetType()))
            {
                switch (kvp.Value)
                {
                    case PropertyType.Property:
                        properties.Add(kvp.Key);
                        break;
                    case PropertyType.Nested:
                        connections.Add((kvp.Key.Name, Initialize(kvp.Key.GetValue(target, null))));
                        properties.Add(kvp.Key);
                        break;
                    case PropertyType.Channels:
                        connections.Add((kvp.Key.Name, Initialize(kvp.Key.GetValue(target, null))));
                        // Only the last Channels property found keeps its name here, so only that
                        // connection is flagged as a channel.
                        childId = kvp.Key.Name;
                        properties.Add(kvp.Key);
                        break;
                    case PropertyType.ChannelId:
                        properties.Add(kvp.Key);
                        break;
                }
            }

            // An object whose type has no attributed properties gets no listener, and the children
            // built above it are not attached to anything.
            if (properties.Count > 0)
            {
                var listener = new PropertyListener(this, notify, properties);

                foreach (var connection in connections)
                {
                    var id = connection.PropertyName;
                    var child = connection.Listener;
                    listener.Connect(id, child, string.Equals(childId, id, StringComparison.Ordinal));
                }

                return listener;
            }
        }

        return null;
    }

    /// <summary>
    /// Both caches are static and guarded by the lock on PropertyCache, including the lookup in
    /// GetChannelId.
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<PropertyInfo, PropertyType>> PropertyCache = [];
    private static readonly Dictionary<Type, PropertyInfo> ChannelIdPropertyCache = [];

    private static Dictionary<PropertyInfo, PropertyType> LoadProperties(
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] Type type)
    {
        lock (PropertyCache)
        {
            if (!PropertyCache.TryGetValue(type, out var properties))
            {
                properties = new Dictionary<PropertyInfo, PropertyType>();

                // The else-if chain sets precedence: a property carrying several attributes is
                // classified by the first match in the order Property, Nested, Channels,
                // ChannelId.
                foreach (var propertyInfo in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (Attribute.GetCustomAttribute(propertyInfo, typeof(ManuscriptPropertyAttribute), true) is not null)
                    {
                        properties.Add(propertyInfo, PropertyType.Property);
                    }
                    else if (propertyInfo.GetCustomAttributes(typeof(ManuscriptNestedPropertyAttribute), inherit: true).Length != 0)
                    {
                        properties.Add(propertyInfo, PropertyType.Nested);
                    }
                    else if (propertyInfo.GetCustomAttributes(typeof(ManuscriptChannelsPropertyAttribute), inherit: true).Length != 0)
                    {
                        properties.Add(propertyInfo, PropertyType.Channels);
                    }
                    else if (propertyInfo.GetCustomAttributes(typeof(ManuscriptChannelIdPropertyAttribute), inherit: true).Length != 0)
                    {
                        properties.Add(propertyInfo, PropertyType.ChannelId);
                        // If a type has more than one ChannelId property, the last one enumerated
                        // is the one GetChannelId reads.
                        ChannelIdPropertyCache[type] = propertyInfo;
                    }
                }

                PropertyCache[type] = properties;
            }

            return properties;
        }
    }

    private enum PropertyType
    {
        Property,
        Nested,
        Channels,
        ChannelId
    }

    /// <summary>
    /// Parent, PropertyName and IsChannel are set by the parent's Connect. The root listener keeps
    /// a null Parent and a null PropertyName.
    /// </summary>
    private abstract class Listener
    {
        protected Listener(PropertyChangeListener owner, object target)
        {
            Owner = owner;
            Target = target;
        }

        public object Target { get; }

        public Listener? Parent { protected get; set; }

        /// <summary>
        /// This is a delegate rather than a string, so a channel id is read when a notification is
        /// built and reflects the item's current id.
        /// </summary>
        public Func<string?>? PropertyName { get; set; }

        public bool IsChannel { private get; set; }

        /// <summary>
        /// Walks from this listener up to the root, skipping listeners flagged as channels, so a
        /// channel collection adds neither its target nor its property name to the path.
        /// </summary>
        private IEnumerable<Listener> EnumeratePath()
        {
            var current = (Listener?)this;

            while (current is not null)
            {
                if (!current.IsChannel)
                {
                    yield return current;
                }

                current = current.Parent;
            }
        }

        public abstract void Disconnect();

        /// <summary>
        /// Example: root R has a Channels collection C holding item X. A change to X yields items
        /// [R, X] and a path holding only X's channel name, because C is skipped and R has no
        /// parent.
        /// </summary>
        protected void Notify(string propertyName, object? source)
        {
            var path = new List<string>();
            var itemsInPath = new List<object>(capacity: 1);

            EnumeratePath().ForEach(listener =>
            {
                itemsInPath.Add(listener.Target);

                // The root contributes its target but no name, so the path is normally one entry
                // shorter than itemsInPath.
                if (listener.Parent is not null && listener.PropertyName is not null)
                {
                    path.Add(listener.PropertyName());
                }
            });

            // Entries are gathered leaf-first while walking up, so both lists are reversed to run
            // from the root to the changed object.
            path.Reverse();
            itemsInPath.Reverse();
            Owner.m_callback(path, itemsInPath, propertyName, source);
        }

        protected PropertyChangeListener Owner { get; }
    }

    private sealed class PropertyListener : Listener
    {
        public PropertyListener(PropertyChangeListener owner, INotifyPropertyChanged target, IEnumerable<PropertyInfo> properties)
            : base(owner, target)
        {
            // Subscribes in the constructor; Disconnect is the only place that unsubscribes.
            target.PropertyChanged += HandleChanged;

            foreach (var property in properties)
            {
                m_properties.Add(property.Name, property);
            }
        }

        /// <summary>
        /// One child is kept per property name; HandleChanged looks it up by that name when it
        /// replaces the child.
        /// </summary>
        public void Connect(string propertyName, Listener? child, bool isChannel)
        {
            if (child is not null)
            {
                child.PropertyName = () => propertyName;
                child.Parent = this;
                child.IsChannel = isChannel;
                m_children.Add(child);
            }
        }

        /// <summary>
        /// Children are detached before this object's own handler, so the whole subtree stops
        /// reporting.
        /// </summary>
        public override void Disconnect()
        {
            foreach (var listener in m_children)
            {
                listener.Disconnect();
            }

            m_children.Clear();
            ((INotifyPropertyChanged)Target).PropertyChanged -= HandleChanged;
        }

        private void HandleChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes to properties without one of the four attributes are ignored.
            if (sender is not null &&
                e.PropertyName is not null &&
                m_properties.TryGetValue(e.PropertyName, out var property))
            {
                // The change is reported before the subtree is rebuilt, so the path is built from
                // the listeners as they stood before the change.
                Notify(e.PropertyName, sender);

                // Reads the new value through the PropertyInfo stored for that name.
                var value = property.GetValue(Target, null);

                var child = m_children.FirstOrDefault(listener =>
                {
                    var propertyName = listener.PropertyName?.Invoke();
                    return string.Equals(propertyName, e.PropertyName, StringComparison.Ordinal);
                });

                // The old subtree is disconnected and removed even when the new value is null, so
                // clearing a nested property stops events from the old object.
                if (child is not null)
                {
                    child.Disconnect();
                    m_children.Remove(child);
                }

                if (value is not null)
                {
                    // Re-attached children keep the channel flag of their property, so a replaced
                    // channel property stays out of reported paths.
                    Connect(e.PropertyName, Owner.Initialize(value), LoadProperties(Target.GetType())[property] == PropertyType.Channels);
                }
            }
        }

        private readonly Dictionary<string, PropertyInfo> m_properties = new Dictionary<string, PropertyInfo>();
        private readonly List<Listener> m_children = new List<Listener>();
    }

    private sealed class CollectionListener : Listener
    {
        public CollectionListener(PropertyChangeListener owner, INotifyCollectionChanged target)
            : base(owner, target) => target.CollectionChanged += HandleChanged;

        /// <summary>
        /// Items whose Initialize result is null, for example plain values, get no listener and are
        /// not reported as paths.
        /// </summary>
        public void Connect(object child, Listener? childListener)
        {
            if (childListener is not null)
            {
                // The id is read only when a notification is built, through GetChannelId.
                childListener.PropertyName = () => GetChannelId(child);
                childListener.Parent = this;
                m_children.Add(childListener);
            }
        }

        private void HandleChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // NewItems and OldItems are dereferenced without null checks, relying on the event
                // arguments filling them for these actions.
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems!)
                    {
                        Connect(newItem, Owner.Initialize(newItem));
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (var oldItem in e.OldItems!)
                    {
                        object child = oldItem;
                        // Items are matched by reference; a removed item that never received a
                        // listener, for example an item that supports no notification interface,
                        // is skipped.
                        var listener = m_children.FirstOrDefault(listener => listener.Target == child);
                        if (listener is not null)
                        {
                            listener.Disconnect();
                            m_children.Remove(listener);
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Replace:
                    foreach (var oldItem in e.OldItems!)
                    {
                        object child = oldItem;
                        var listener = m_children.FirstOrDefault(listener => listener.Target == child);
                        if (listener is not null)
                        {
                            listener.Disconnect();
                            m_children.Remove(listener);
                        }
                    }

                    foreach (var newItem in e.NewItems!)
                    {
                        Connect(newItem, Owner.Initialize(newItem));
                    }

                    break;

                // Reset drops every child listener and rebuilds them from the collection's current
                // contents, which must again be castable to IList.
                case NotifyCollectionChangedAction.Reset:
                    foreach (var listener in m_children)
                    {
                        listener.Disconnect();
                    }

                    m_children.Clear();

                    foreach (var newChild in (IList)Target)
                    {
                        Connect(newChild, Owner.Initialize(newChild));
                    }

                    break;

                default:
                    // Any action value outside the five known ones throws before the notification
                    // below is sent.
                    throw new ArgumentOutOfRangeException(nameof(e), e, "Unknown Action.");

                // A move changes no membership, so listeners stay as they are, but the
                // notification below is still sent.
                case NotifyCollectionChangedAction.Move:
                    break;
            }

            // A collection reached through a parent property reports that property's name; a
            // collection passed directly to Listen has no PropertyName and reports an empty name.
            Notify(PropertyName?.Invoke() ?? string.Empty, Parent?.Target);
        }

        /// <summary>
        /// Children are detached first, then the collection handler, matching
        /// PropertyListener.Disconnect.
        /// </summary>
        public override void Disconnect()
        {
            foreach (var listener in m_children)
            {
                listener.Disconnect();
            }

            m_children.Clear();
            ((INotifyCollectionChanged)Target).CollectionChanged -= HandleChanged;
        }

        /// <summary>
        /// The item's type must already have been scanned by LoadProperties and found to have a
        /// ChannelId property; otherwise the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private static string? GetChannelId(object target)
        {
            var type = target.GetType();

            PropertyInfo member;

            lock (PropertyCache)
            {
                member = ChannelIdPropertyCache[type];
            }

            // The channel id property's value is cast to a nullable string and passed to
            // Manuscript.CreateChannelPropertyName to form the path entry.
            return Manuscript.CreateChannelPropertyName((string?)member.GetValue(target, null));
        }

        private readonly List<Listener> m_children = new List<Listener>();
    }

    /// <summary>
    /// Set once in the constructor and invoked by Notify from every listener in the tree.
    /// </summary>
    private readonly Action<IReadOnlyList<string>, IReadOnlyList<object>, string, object?> m_callback;
}
